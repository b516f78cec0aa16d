namespace com.peltatec.inaport.db.saleslogix
{
	using com.peltatec.inaport.db.connectors;
	using com.peltatec.inaport.db.datadict;
	using com.peltatec.inaport.db.indexes;
	using com.peltatec.inaport.exceptions;
	using com.peltatec.inaport.profile;
	using com.peltatec.utils;

	using log4net;

	using System;
	using System.Data.OleDb;
	using System.IO;

	/// <summary>
	/// Provides access to SalesLogix Attachment table.
	/// Attachments are always inserted under a given <u>HISTORY</u> record.<br></br>
	/// A Note can be inserted only if there is a "vf_NEWFILEDATA" field in the data record.
	/// An attachment can be inserted only if there is a "vf_NEWFILENAME" field in the data record.
	/// The source file for the attachment is copied to the Attachment Path as defined in <u>BRANCHOPTIONS</u>.
	/// Additional fields are added to the original SLX schema:
	/// <list type="bullet">
	/// <item><description>vf_NEWFILEDATA - Data for a Note (Text stored on myDesk)</description></item>
	/// <item><description>vf_NEWFILENAME - Full path for attached file</description></item>
	/// <item><description>vf_USEMAILMERGE - Attachment is used for a MailMerge</description></item>
	/// </list>
	/// </summary>
	public class SLXLogTableAttachment : DBLogTable
	{
		private static ILog dlog = LogManager.GetLogger("debug." + typeof(SLXLogTableAttachment).FullName);

		/// <summary>
		/// Resolved once per instance by the first insertRec that runs; the Mail Merge subfolder
		/// is added per record.
		/// </summary>
		private PhysDB myPhysDB;
		private SLXPhysTable m_physTable;
		private SLXTableFactory myTableFac;
		private DBLogTable parentHistTbl = null;
		private DBLogTable parentAcntTbl = null;
		private DBLogTable parentContTbl = null;
		private DBLogTable parentLeadTbl = null;
		private string m_attachPath = null;

		public SLXLogTableAttachment(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn)
			: base(tblNode, physTable, conn)
		{
			// Casts assume an SLX connector; any other connector type fails here with
			// InvalidCastException.
			myTableFac = (SLXTableFactory)conn.getTableFactory();
			myPhysDB = conn.getPhysDB();
			IPTableNode ancestor;

			// defUserId is computed but not used further in this constructor.
			String defUserId = myTblNode.getDefaultUserId();
			if (defUserId == null || defUserId.Equals(""))
			{
				defUserId = ((ConnectorSLXBase)conBase).getDefSLXUserId();
			}
			m_physTable = (SLXPhysTable)physTable;
			// Each ancestor is optional; a missing one leaves its parent table null so insertRec
			// skips that foreign key.
			ancestor = tblNode.getAncestor("HISTORY");
			if (ancestor != null)
			{
				parentHistTbl = (DBLogTable)ancestor.getLogTable();
			}
			ancestor = tblNode.getAncestor("ACCOUNT");
			if (ancestor != null)
			{
				parentAcntTbl = (DBLogTable)ancestor.getLogTable();
			}
			ancestor = tblNode.getAncestor("CONTACT");
			if (ancestor != null)
			{
				parentContTbl = (DBLogTable)ancestor.getLogTable();
			}
			ancestor = tblNode.getAncestor("LEAD");
			if (ancestor != null)
			{
				parentLeadTbl = (DBLogTable)ancestor.getLogTable();
			}
		}


		/// <summary>
		/// Returns the record schema which corresponds to the physical table.
		/// Additional fields are added to the original SLX schema:
		/// <list type="bullet">
		/// <item><description>vf_NEWFILEDATA - Data for a Note (Text to be stored on myDesk)</description></item>
		/// <item><description>vf_NEWFILENAME - Full path for attached file</description></item>
		/// <item><description>vf_USEMAILMERGE - Attachment is used for a MailMerge</description></item>
		/// </list>
		/// </summary>
		public override ITRecordSchema getRecordSchema()
		{
			// Built once and cached; the three virtual fields are appended after the highest
			// physical field id so they never collide with real columns.
			if (this.myRecSchema == null)
			{
				this.myRecSchema = m_physTable.getRecordSchema();
				// For example, with a max field id of 20 the new fields get ids 21, 22 and 23.
				int new_fld_id = myRecSchema.getMaxFieldId() + 1;
				string new_fieldName = "vf_NEWFILENAME";
				int fld_len = 255;
				DBEnums.DataType type = DBEnums.DataType.VARCHAR;
				ITFieldSchema fieldSchema = new ITFieldSchema(new_fld_id, fld_len, new_fld_id, new_fieldName, new_fieldName, type, 17);
				myRecSchema.addFieldSchema(fieldSchema);

				new_fld_id++;
				new_fieldName = "vf_NEWFILEDATA";
				fld_len = 0;
				type = DBEnums.DataType.VARCHAR;
				fieldSchema = new ITFieldSchema(new_fld_id, fld_len, new_fld_id, new_fieldName, new_fieldName, type, 17);
				myRecSchema.addFieldSchema(fieldSchema);

				new_fld_id++;
				new_fieldName = "vf_USEMAILMERGE";
				fld_len = 0;
				type = DBEnums.DataType.VARCHAR;
				fieldSchema = new ITFieldSchema(new_fld_id, fld_len, new_fld_id, new_fieldName, new_fieldName, type, 17);
				myRecSchema.addFieldSchema(fieldSchema);
			}
			return myRecSchema;
		}

		public override void init(IUpdateCallback caller)
		{
			m_physTable.initIndexes(caller);
		}

		/// <summary>
		/// Inserts a record into the target database, and returns the primary key.
		/// </summary>
		/// <param name="srcRec">The record that is associated with the source database.</param>
		/// <param name="attachRec">The target-specific record to be inserted into the target database.</param>
		/// <param name="parentKey">The primary key of the parent record.</param>
		public override TablePrimaryKey insertRec(ITRecord srcRec, ITRecord attachRec, TablePrimaryKey parentKey)
		{
			TablePrimaryKey attach_key;
			string attach_id;
			string sql, targFile;
			string newFileName, srcFileName, tmpName;

			if (dlog.IsDebugEnabled)
			{
				string newfileName = attachRec.getFieldValAsStr("vf_NEWFILENAME");
				if (newfileName == null)
				{
					newfileName = "NULL";
				}
				dlog.Debug("insertRec: vf_NEWFILENAME = " + newfileName);
			}


			// A new ID is drawn for every call, even when no row ends up inserted; the key is then
			// returned without a matching row.
			attach_id = m_physTable.getNewSLXID();
			chkFld(attachRec, "ATTACHID", attach_id);
			attach_key = new TablePrimaryKey(m_physTable.getTableIndexManager(), attach_id);

			if (parentHistTbl != null)
			{
				// Foreign keys come from the cached current row of each ancestor table, so the
				// ancestor must have been processed before this record.
				chkFld(attachRec, "HISTORYID", parentHistTbl.getCacheVal("HISTORYID"));
			}
			if (parentAcntTbl != null)
			{
				chkFld(attachRec, "ACCOUNTID", parentAcntTbl.getCacheVal("ACCOUNTID"));
			}
			if (parentContTbl != null)
			{
				chkFld(attachRec, "CONTACTID", parentContTbl.getCacheVal("CONTACTID"));
			}
			if (parentLeadTbl != null)
			{
				chkFld(attachRec, "LEADID", parentLeadTbl.getCacheVal("LEADID"));
			}

			DateTime now = System.DateTime.Now;
			chkFld(attachRec, "DATATYPE", "R");
			chkFld(attachRec, "ATTACHDATE", now);

			string uid = myTblNode.getCurrentSLXUserId();
			if (uid == null || uid.Equals(""))
			{
				uid = ((ConnectorSLXBase)conBase).getDefSLXUserId();
			}
			chkFld(attachRec, "USERID", uid);

			bool insertRec = false;

			ITField fld_filedata = attachRec.getField("vf_NEWFILEDATA");
			ITField fld_newFileName = attachRec.getField("vf_NEWFILENAME");
			ITField fld_filename = attachRec.getField("FILENAME");
			ITField fld_useMailMerge = attachRec.getField("vf_USEMAILMERGE");
			bool useMailMerge = false;
			if (fld_useMailMerge != null && fld_useMailMerge.isDirty())
			{
				useMailMerge = fld_useMailMerge.getBool();
				fld_useMailMerge.clearDirty();
			}

			// The path lookup runs only on the first insert; later records reuse the cached value.
			if (m_attachPath == null)
			{
				string sitecode = ((ConnectorSLXBase)conBase).getDefSiteCode();
				if (sitecode != null && !sitecode.Equals(""))
				{
					// Quotes are doubled so a site code containing an apostrophe stays inside the
					// SQL literal.
					sql = "SELECT ATTACHMENTPATH FROM BRANCHOPTIONS WHERE sitecode = '" + sitecode.Replace("'", "''") + "'";
				}
				else
				{
					sql = "SELECT ATTACHMENTPATH FROM BRANCHOPTIONS WHERE ATTACHMENTPATH is not null";
				}

				string[][] result = myPhysDB.query(sql);
				// No BRANCHOPTIONS row, or an empty path, aborts the insert with error 85013.
				if (result == null || result.Length < 1)
				{
					throw new MVException(MVErrors.SLX_NOATTACHDIR);
				}
				m_attachPath = result[0][0];
				if (m_attachPath == null || m_attachPath.Equals(""))
				{
					throw new MVException(MVErrors.SLX_NOATTACHDIR);
				}
				m_attachPath += @"\";
			}

			string attachPath = m_attachPath;
			// This subfolder is added for each record that asks for mail merge.
			if (useMailMerge)
			{	//kluge to distinquish MailMerge output attachments
				string subDir = DateTime.Now.ToString("dd-MM-yyyy HH.mm.ss");
				// For example, with an attach ID X and a time of 05-03-2020 14.30.00 the
				// folder is "Mail Merge\X (05-03-2020 14.30.00)\".
				attachPath += @"Mail Merge\" + attach_id + " (" + subDir + @")\";
			}

			if (dlog.IsDebugEnabled)
			{
				dlog.Debug("insertRec: m_attachpath = " + attachPath + "  useMailMerge: " + useMailMerge);
			}

			// Precedence is Note data, then a new file path, then a bare FILENAME; only the first
			// dirty one is used.
			if (fld_filedata != null && fld_filedata.isDirty())
			{	// this is a 'Note' (text string), so write it to a file
				// For example, with attach ID X the note file is "!X_Note.rtf"; the leading "!"
				// and ID keep names unique in the shared folder.
				targFile = "!" + attach_id + "_Note.rtf";
				srcFileName = attachPath + targFile;
				string newData = fld_filedata.getValAsStr();
				if (dlog.IsDebugEnabled)
				{
					dlog.Debug(
						"SLXLogTableAttachment.insertRec: have source data; "
						+ " targFile = [" + srcFileName + "] " + " newFileName = [" + targFile + "]");
				}
				Utils.writeTextFile(newData, srcFileName);

				chkFld(attachRec, "FILENAME", targFile);
				chkFld(attachRec, "DOCUMENTTYPE", Path.GetExtension(targFile));
				chkFld(attachRec, "DESCRIPTION", Path.GetFileNameWithoutExtension(targFile));

				FileInfo tempFile = new FileInfo(srcFileName);
				// The cast to int limits the recorded size to files under 2 GB.
				chkFld(attachRec, "FILESIZE", (int)tempFile.Length);

				fld_filedata.clearDirty();
				insertRec = true;

			}
			else if (fld_newFileName != null && fld_newFileName.isDirty())
			{	// assume this is a full path to a file

				newFileName = fld_newFileName.getValAsStr();	// full path
				// An empty path is rejected with error 85015 rather than producing an attachment
				// with no file.
				if (string.IsNullOrEmpty(newFileName))
				{
					object[] parms = { "" };
					throw new DBNodeException(null, 85015, parms);
				}
				else
				{ // The field filename contains the user supplied file naming convention.
					//	-- we should respect this name and use it when it is supplied
					//	-- the unique id will be the first characters; be careful to NOT use
					//     underscores, because then the unique id looks just like the first part of the name

					string tmpName2 = attachRec.getFieldValAsStr("FILENAME");
					if (tmpName2 != null && !tmpName2.Equals(""))
					{	// there is naming information
						tmpName = Path.GetFileName(tmpName2);
					}
					else
					{
						tmpName = Path.GetFileName(newFileName);
					}
					if (useMailMerge)
					{
						targFile = tmpName;
					}
					else if (newFileName.LastIndexOf(@"\") == -1)
					{
						// A bare name is already in the attachment folder under that name.
						targFile = newFileName;
					}
					else
					{
						// No separator between ID and name, so the name is read as one token after
						// the ID.
						targFile = "!" + attach_id + tmpName;
					}

					srcFileName = attachPath + targFile;

					if (dlog.IsDebugEnabled)
					{
						dlog.Debug(
							"SLXLogTableAttachment.insertRec: sourceFile = [" + newFileName + "] " +
							" targFile = [" + srcFileName + "] " + " newFileName = [" + targFile + "]");
					}

					// Only a value containing a backslash is copied; a bare name is assumed to be
					// in the attachment folder already.
					if (newFileName.LastIndexOf(@"\") != -1)
					{	// no need to copy a local file
						Utils.copyFile(newFileName, srcFileName);
					}

					// setFld rather than chkFld, so the prefixed stored name replaces any
					// user-supplied FILENAME.
					setFld(attachRec, "FILENAME", targFile);
					chkFld(attachRec, "DOCUMENTTYPE", Path.GetExtension(tmpName));
					chkFld(attachRec, "DESCRIPTION", Path.GetFileNameWithoutExtension(tmpName));

					FileInfo tempFile = new FileInfo(srcFileName);
					chkFld(attachRec, "FILESIZE", (int)tempFile.Length);

					fld_newFileName.clearDirty();
					insertRec = true;
				}
			}
			else if (fld_filename != null && fld_filename.isDirty())
			{	// server-side attachment
				// Only the name part is stored; no file is copied or sized in this branch.
				tmpName = fld_filename.getValAsStr();
				// remove any path preceding the name
				tmpName = Path.GetFileName(tmpName);

				chkFld(attachRec, "DOCUMENTTYPE", Path.GetExtension(tmpName));
				chkFld(attachRec, "DESCRIPTION", Path.GetFileNameWithoutExtension(tmpName));

				insertRec = true;
			}
			// When no attachment source is dirty nothing is written, but the freshly generated key
			// is still returned.
			if (insertRec)
			{
				attach_key = m_physTable.insertRec(attachRec, parentKey);
			}
			return attach_key;
		}
	}
}

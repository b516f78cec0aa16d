using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading.Tasks;

using com.peltatec.utils;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.license;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.connectors;

namespace com.peltatec.inaport.db.text
{
	/// <summary>
	/// Physical database over delimited text files. As a source it reads the file, or the files
	/// matching a wildcard, named by the connector's server name; the field names come from the
	/// first row or are numbered Field1, Field2 and so on. As a target it writes one delimited line
	/// per record through TextPhysTable.
	/// </summary>
	public class PhysDBText : PhysDB
	{
		private static readonly log4net.ILog dlog = log4net.LogManager.GetLogger("debug." + typeof(PhysDBText).FullName);

		private ConnectorText m_con;
		private string m_fldDelim;
		private string m_recDelim;
		private int m_textDelim;
		private bool m_allowRecDelimInFld;

		// source side
		private string[] m_srcFiles;		// files matching the source path, in name order
		private int m_fileIdx;				// index of the file m_reader reads
		private NetLookaheadReader m_reader;
		private ArrayList m_doneFiles = new ArrayList();	// files read to the end, moved or renamed on close
		private ITFieldSchema[] m_fldSchemas;	// the fields of the file, in column order
		private ArrayList m_curFlds;		// values of the record last read
		private int m_recNo = -1;			// index of the record last read since the start

		// target side
		private StreamWriter m_writer;

		public PhysDBText(ConnectorBase conBase) : base(conBase)
		{
			m_con = (ConnectorText)conBase;
		}

		/// <summary>The file is one table, named as the file without its extension.</summary>
		public override IntToStr[] getTableSet(IPhysDB.RequiredSet requiredSet = IPhysDB.RequiredSet.Source)
		{
			return new IntToStr[] { new IntToStr(0, Path.GetFileNameWithoutExtension(m_con.getBaseServerName())) };
		}

		/// <summary>
		/// Takes the delimiters from the connector when a file is opened; unset ones default to
		/// comma and "EOL or LF".
		/// </summary>
		private void readDelims()
		{
			m_fldDelim = IntToStr.findStr(m_con.getFieldDelimeter() == -1 ? Record.FD_COMMA : m_con.getFieldDelimeter(), Record.fieldDelimStr);
			m_recDelim = IntToStr.findStr(m_con.getRecordDelimeter() == -1 ? Record.RD_EOL : m_con.getRecordDelimeter(), Record.recordDelimStr);
			m_textDelim = m_con.getTextDelimeter();
			m_allowRecDelimInFld = m_con.getAllowRecDelimInFld();
		}

		private CharEncoding getCharEncoding()
		{
			int enc = m_con.getCharEncoding();
			return CharEncoding.getEncodingFor(enc == -1 ? CharEncoding.ENC_UTF8 : enc);
		}

		#region Source

		/// <summary>
		/// Finds the source files and reads the field names from the first one. No matching file
		/// gives SRCF_NOFILESFOUND (3005). Wildcards and moving or renaming the files after use
		/// need a Pro licence. Not async: errors come at the call, not later from the task, so
		/// Main can pass over a missing source file (3005).
		/// </summary>
		public override Task<int> openSource()
		{
			string path = m_con.getBaseServerName();
			string dir = Path.GetDirectoryName(path);
			string pattern = Path.GetFileName(path);
			if (pattern.IndexOfAny(new char[] { '*', '?' }) != -1 && !IPLicenseMgr.getLicenseMgr(null).isLicPro())
				throw new MVException(MVErrors.LIC_WILDCARD);
			chkMoveLicence(m_con.getDirFileMove(), m_con.getChangeExt());
			if (dir.Length == 0)
				dir = ".";
			m_srcFiles = Directory.Exists(dir) ? Directory.GetFiles(dir, pattern) : new string[0];
			if (m_srcFiles.Length == 0)
				throw new MVException(MVErrors.SRCF_NOFILESFOUND, path);
			Array.Sort(m_srcFiles);
			m_doneFiles.Clear();
			readDelims();
			m_fldSchemas = null;
			m_curFlds = null;

			openFile(0);
			ArrayList first = readRecord();
			if (first == null)
				first = new ArrayList();
			m_fldSchemas = new ITFieldSchema[first.Count];
			m_srcRecSchema = new ITRecordSchema();
			for (int i = 0; i < first.Count; i++)
			{
				string name = m_con.getFirstRowFldNames() ? (string)first[i] : "Field" + (i + 1);
				m_fldSchemas[i] = new ITFieldSchema(i, -1, i + 1, name, name, DBEnums.DataType.VARWCHAR, 17);
				m_srcRecSchema.addFieldSchema(m_fldSchemas[i]);
			}
			if (!m_con.getFirstRowFldNames())
				openFile(0);
			m_recNo = -1;
			m_currentRecNo = -1;
			return Task.FromResult(0);
		}

		/// <summary>
		/// A text source has no SQL; the text is ignored and the files are opened as above.
		/// </summary>
		public override Task<int> openSource(string sql)
		{
			return openSource();
		}

		public override Task<ITRecordSchema> getSourceRecSchema()
		{
			if (m_srcRecSchema == null)
				openSource();
			return Task.FromResult(m_srcRecSchema);
		}

		/// <summary>
		/// Opens file idx of the source list and skips its header row.
		/// </summary>
		private void openFile(int idx)
		{
			if (m_reader != null)
				m_reader.close();
			m_fileIdx = idx;
			if (dlog.IsDebugEnabled)
				dlog.Debug("openFile: " + m_srcFiles[idx]);
			if (m_con.getWriteFileName())
				Logging.getUserLog().Info("Source file: " + m_srcFiles[idx]);
			m_reader = new NetLookaheadReader(m_srcFiles[idx], getCharEncoding());
			if (m_fldSchemas != null && m_con.getFirstRowFldNames())
				readRecord();
		}

		/// <summary>
		/// Reads the next record across all the source files; null after the last one.
		/// </summary>
		private ArrayList readSrcRecord()
		{
			ArrayList flds = readRecord();
			while (flds == null && m_fileIdx + 1 < m_srcFiles.Length)
			{
				if (!m_doneFiles.Contains(m_srcFiles[m_fileIdx]))
					m_doneFiles.Add(m_srcFiles[m_fileIdx]);
				openFile(m_fileIdx + 1);
				flds = readRecord();
			}
			if (flds == null && !m_doneFiles.Contains(m_srcFiles[m_fileIdx]))
				m_doneFiles.Add(m_srcFiles[m_fileIdx]);
			return flds;
		}

		/// <summary>
		/// Reads one record from m_reader as a list of field values; null at end of file. A field
		/// starting with the text delimiter runs to the closing one, a doubled delimiter standing for
		/// one; field delimiters inside it are text, and record delimiters too when
		/// allowRecDelimInTextField is set.
		/// </summary>
		private ArrayList readRecord()
		{
			char ch = m_reader.read();
			if (ch == NetLookaheadReader.EOF)
				return null;
			ArrayList flds = new ArrayList();
			StringBuilder sb = new StringBuilder();
			bool inText = false;
			while (ch != NetLookaheadReader.EOF)
			{
				if (inText)
				{
					if (ch == m_textDelim)
					{
						ch = m_reader.read();
						if (ch != m_textDelim)
						{
							inText = false;
							continue;
						}
					}
					else if (!m_allowRecDelimInFld && isRecDelim(ch))
						break;
				}
				else if (ch == m_textDelim && sb.Length == 0)
				{
					inText = true;
					ch = m_reader.read();
					continue;
				}
				else if (isDelim(ch, m_fldDelim))
				{
					flds.Add(sb.ToString());
					sb = new StringBuilder();
					ch = m_reader.read();
					continue;
				}
				else if (isRecDelim(ch))
					break;
				sb.Append(ch);
				ch = m_reader.read();
			}
			flds.Add(sb.ToString());
			return flds;
		}

		/// <summary>
		/// "EOL or LF" ends a record at LF, with or without a CR before it.
		/// </summary>
		private bool isRecDelim(char ch)
		{
			if (ch == '\r' && m_recDelim == "\n" && isDelim(ch, "\r\n"))
				return true;
			return isDelim(ch, m_recDelim);
		}

		/// <summary>
		/// True when ch, already read, starts delim and the characters after it complete it; they
		/// are then consumed, otherwise they are read again.
		/// </summary>
		private bool isDelim(char ch, string delim)
		{
			if (delim.Length == 0 || ch != delim[0])
				return false;
			if (delim.Length == 1)
				return true;
			m_reader.mark(ch);
			for (int i = 1; i < delim.Length; i++)
			{
				if (m_reader.read() != delim[i])
				{
					m_reader.consume(1);
					return false;
				}
			}
			m_reader.consume(delim.Length);
			return true;
		}

		/// <summary>
		/// The files can only be read forwards; a record before the last one read restarts from the
		/// first file. A record with another number of fields than the header gives
		/// SRCF_INCORRECT_NUM_FLDS (3000), unless it is shorter and allowShortRecs is set; the
		/// missing fields are then empty.
		/// </summary>
		public override async Task<int> getRecord(int requestedRecNo, ITRecord rec)
		{
			if (m_srcRecSchema == null)
				await openSource();
			if (requestedRecNo < 0)
				return -1;
			if (requestedRecNo < m_recNo || (requestedRecNo == m_recNo && m_curFlds == null))
			{
				openFile(0);
				m_recNo = -1;
			}
			while (m_recNo < requestedRecNo)
			{
				m_curFlds = readSrcRecord();
				if (m_curFlds == null)
				{
					m_currentRecNo = -1;
					return -1;
				}
				m_recNo++;
			}
			m_currentRecNo = m_recNo;
			if (m_curFlds.Count > m_fldSchemas.Length || (m_curFlds.Count < m_fldSchemas.Length && !m_con.getAllowShortRecs()))
				throw new DBRowException(MVErrors.SRCF_INCORRECT_NUM_FLDS, (m_recNo + 1).ToString());
			rec.removeAllFields();
			for (int i = 0; i < m_fldSchemas.Length; i++)
				rec.addField(i, i < m_curFlds.Count ? m_curFlds[i] : "", m_fldSchemas[i]);
			return m_currentRecNo;
		}

		/// <summary>
		/// Moves, or gives the new extension to, every source file read to the end.
		/// </summary>
		private void moveDoneFiles()
		{
			foreach (string file in m_doneFiles)
				moveFile(file, m_con.getDirFileMove(), m_con.getDirFileMoveName(), m_con.getChangeExt(), m_con.getChangeExtName());
			m_doneFiles.Clear();
		}

		/// <summary>
		/// Moving or renaming the source files after use needs a Pro licence.
		/// </summary>
		internal static void chkMoveLicence(bool dirFileMove, bool changeExt)
		{
			if ((dirFileMove || changeExt) && !IPLicenseMgr.getLicenseMgr(null).isLicPro())
				throw new MVException(MVErrors.LIC_MOVEFILE_CHGNEXT);
		}

		/// <summary>
		/// Moves a used source file into dirName when dirFileMove is set and gives it the extension
		/// extName when changeExt is set.
		/// </summary>
		internal static void moveFile(string file, bool dirFileMove, string dirName, bool changeExt, string extName)
		{
			string targ = file;
			if (dirFileMove)
				targ = Path.Combine(dirName, Path.GetFileName(targ));
			if (changeExt)
				targ = Path.ChangeExtension(targ, extName);
			if (targ == file)
				return;
			try
			{
				File.Move(file, targ);
			}
			catch (Exception ex)
			{
				throw new MVException(MVErrors.ERRORINFILEMOVE, file, targ, ex.Message);
			}
		}

		#endregion Source

		#region Target

		/// <summary>
		/// Called before each record is written: the first call opens the target file, named by
		/// the connector's server name with a time stamp added when addTimestamp is set, and, unless
		/// it appends to an existing file, writes the names of the mapped fields as the header.
		/// </summary>
		public void makeTextFile(ITRecord rec, IPMapVec map)
		{
			if (m_writer != null)
				return;
			readDelims();
			string path = m_con.getBaseServerName();
			if (m_con.getAddTimestamp())
				path = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path)
					+ DateTime.Now.ToString("_yyyyMMdd_HHmmss") + Path.GetExtension(path));
			bool append = m_con.getAppendTarget() && File.Exists(path) && new FileInfo(path).Length > 0;
			try
			{
				m_writer = new StreamWriter(path, append, Encoding.GetEncoding(getCharEncoding().getCodePage()));
			}
			catch (Exception ex)
			{
				throw new MVException(MVErrors.ERRORINFILEWRITE, ex.Message);
			}
			if (append || !m_con.getFirstRowFldNames())
				return;
			IEnumerator en = map.enumMap();
			bool first = true;
			while (en.MoveNext())
			{
				string fldName = ((IPMapPair)en.Current).getOutRecFldName();
				if (rec.getField(fldName) == null)
					continue;
				if (!first)
					writeFieldDelim();
				first = false;
				writeToCsv(fldName);
			}
			writeEndRecDelToCSV();
		}

		public void writeFieldDelim()
		{
			m_writer.Write(m_fldDelim);
		}

		/// <summary>
		/// Writes one value, inside the text delimiter when one is set, with that delimiter doubled
		/// inside the value.
		/// </summary>
		public void writeToCsv(string val)
		{
			if (m_textDelim == Record.TD_USENONE)
			{
				m_writer.Write(val);
				return;
			}
			string td = ((char)m_textDelim).ToString();
			m_writer.Write(td + (val ?? "").Replace(td, td + td) + td);
		}

		public void writeEndRecDelToCSV()
		{
			m_writer.Write(m_recDelim);
		}

		#endregion Target

		/// <summary>
		/// Closes the source reader and the target file, then moves or renames the source files
		/// that were read to the end.
		/// </summary>
		public override void close()
		{
			if (m_reader != null)
			{
				m_reader.close();
				m_reader = null;
			}
			if (m_writer != null)
			{
				m_writer.Close();
				m_writer = null;
			}
			m_srcRecSchema = null;
			moveDoneFiles();
		}
	}
}

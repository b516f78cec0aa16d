using System;
using System.Text;
using log4net;
using com.peltatec.utils;
using com.peltatec.inaport;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.db.connectors;

namespace com.peltatec.inaport.db.goldmine {
	/// <summary>Linked Doc/File Management Logical Table for Goldmine.</summary>
	public class GMLogTableLinkedDoc : GMLogTableCSBase {

		private static ILog dlog = LogManager.GetLogger("debug."+typeof(com.peltatec.inaport.db.goldmine.GMLogTableLinkedDoc).FullName);

		// constructor
		public GMLogTableLinkedDoc(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn) : base(tblNode, physTable, conn) {
			// Marks every record written through this table as a linked document; the shared
			// physical table holds several record types told apart by this code.
			m_rectype = "L";
		}

		/// <summary>Build a ITRecord schema for the table.</summary>
		/**
		 * This is the table schema exposed to the profile and smart links layer.
		 */
		public override ITRecordSchema getRecordSchema() {
			return base.getRecordSchema();
		}

		/// <summary>Build insert record specific to table type.</summary>
		/**
		 * See GMLogTableContact for example.  I have split out the Table record as
		 * child classes all share the same table.
		 *
		 *     1. use getFld() to get ITField objects to set {ITField.setVal()}
		 *     2. must copy all src recs to target if physTable shares columns.
		 * @param targRec (Target) target record.  child classes must copy fields from source record.
		 *
		 * @since 7.0.8
		 */
		protected override void childInsertRec(ITRecord srcRec, ITRecord targRec, ITRecord csRec, TablePrimaryKey parentKey) {
			// Set before the shared update path so inserts always get type "L" and status "1",
			// which updates never touch.
			chkFld(csRec, "RECTYPE", "L");
			chkFld(csRec, "STATUS", "1");

			// same as update
			childUpdateRec(srcRec, targRec, csRec, null, parentKey);
		}

		/// <summary>Build update record specific to table type.</summary>
		protected override void childUpdateRec(ITRecord srcRec, ITRecord targRec, ITRecord csRec, TablePrimaryKey recPK, TablePrimaryKey parentKey) {
			//Add support linked doc

			string userName = targRec.getFieldValAsStr("User (Owner)") ;
			string filepath = targRec.getFieldValAsStr("Filename (Including Path)");
			string notes = targRec.getFieldValAsStr("Notes");
			string title, userDate,linkDate,linkDateTime,linkDateTime2, linkDateTime3;
			string synchronize = targRec.getFieldValAsStr("Sync Flag");
			string documentName = targRec.getFieldValAsStr("Document Name");
			title = targRec.getFieldValAsStr("Type");




			// Only these three are guarded against null, because the helpers below call Length,
			// ToUpper and Equals on them; title and notes go through as read.
			if (userName == null) userName = "";
			if (filepath == null) filepath = "";
			if (synchronize == null) synchronize = "";

			// Each helper reads DateTime.Now on its own, so the stamps can fall in different
			// minutes or seconds when the clock ticks between calls.
			linkDate = makeLinkDate();
			linkDateTime = makeLinkDateTime();
			linkDateTime2 = makeLinkDateTime2();
			linkDateTime3 = makeLinkDateTime3();

			userDate = makeProfileUserDate(userName);
			string addr1 =  makeAddress1(filepath) ;
			string addr2 =  makeAddress2(filepath) ;
			string doc = makeLinkedDocInfo(filepath, synchronize, linkDateTime2);

			string fileType;
			// The extension keeps its leading dot, so "C:\docs\a.pdf" gives ".pdf"; a path with no
			// dot gives an empty type.
			int i = filepath.LastIndexOf(".");
			if (i == -1)
			{
				fileType = "";
			}
			else
			{
					fileType = filepath.Substring(filepath.LastIndexOf("."));
			}
			string userInfo = makeLinkUserInfo(userName, linkDate, fileType) ;

			// CONTACT, CITY, DEAR, ADDRESS1 and ADDRESS2 are reused to hold link metadata rather
			// than contact data.
			chkFld(csRec, "CONTACT", userInfo);
			chkFld(csRec, "CITY", userDate);
			chkFld(csRec, "DEAR", linkDateTime3);
			chkFld(csRec, "ADDRESS1", addr1);
			chkFld(csRec, "ADDRESS2", addr2);
			chkFld(csRec, "LINKEDDOC", doc);
			chkFld(csRec, "TITLE", title);
			this.copyFld(targRec, "Notes", csRec, "NOTES");
			this.copyFld(targRec, "User (Owner)", csRec, "LASTUSER");
			copyFld(targRec, "Document Name", csRec, "CONTSUPREF");
		}

		/// <summary>Create a Linked document userinfo filed</summary>
		private string makeLinkUserInfo(string userName, string userDate, string fileType ) {
			StringBuilder userInfo;
			// "public" in any case is written as blank so the owner column is empty, but still
			// padded to ten characters.
			if(userName.Equals("public", StringComparison.OrdinalIgnoreCase))
				userInfo = new StringBuilder();
			else
				userInfo = new StringBuilder(userName);
			// Fixed-width layout: owner padded to 10, then type padded to 12, then the yyyyMMdd
			// date; longer values are not cut and shift the date. Example "jsmith" and ".doc" give
			// "jsmith    .doc        20060327".
			if(userInfo.Length <10 ) {
				char [] space = new char[10-userInfo.Length];
				for(int i=0; i< space.Length; i++)
					space[i]=' ';
				userInfo.Append(space);
			}

			StringBuilder type = new StringBuilder(fileType);
			if( type.Length <12 ) {
				char [] space = new char[12-type.Length];
				for(int i=0; i< space.Length; i++)
					space[i]=' ';
				type.Append(space);
			}
			userInfo.Append(type);
			userInfo.Append(userDate);
			return userInfo.ToString();
		}

		/// <summary>Create a profile user datetime field</summary>
		private string makeProfileUserDate(string userName) {
			// Owner is upper-cased and padded to 8 before the stamp; a longer name is kept whole
			// and pushes the stamp right.
			StringBuilder builder = new StringBuilder(userName.ToUpper());
			System.DateTime now;

			if (builder.Length < 8) {
				char[] space = new char[8-builder.Length];
				for (int i = 0; i < space.Length; i++) {
					space[i] = ' ';
				}
				builder.Append(space);
			}
			now = System.DateTime.Now;

			// "hh" is a 12-hour clock and "tt" writes the AM/PM marker after the minutes.
			builder.Append(now.ToString("yyyyMMddhh:mmtt", System.Globalization.CultureInfo.InvariantCulture));
			return builder.ToString();
		}

		/// <summary> Create a date for TRACKING (header table) linkdate field.
		///   FORMAT: 20060327
		/// </summary>
		private string makeLinkDate() {
			StringBuilder builder = new StringBuilder();
			builder.Append(System.DateTime.Now.ToString("yyyyMMdd"));
			return builder.ToString();
    	}

			/// <summary> Create a date for TRACKING (header table) link datetime field.
			///   FORMAT: 20060327hh:mmPM
			/// </summary>
			private string makeLinkDateTime() {
				StringBuilder builder = new StringBuilder();
				builder.Append(System.DateTime.Now.ToString("yyyyMMddhh:mma"));
				return builder.ToString();
			}

			/// <summary> Create a date for TRACKING (header table) link datetime field.
			///   FORMAT: yyyyMMddHHmm
			/// </summary>
			private string makeLinkDateTime2() {
				StringBuilder builder = new StringBuilder();
				builder.Append(System.DateTime.Now.ToString("yyyyMMddHHmm"));
				return builder.ToString();
			}

			/// <summary> Create a date for TRACKING (header table) link datetime field.
			///   FORMAT: yyyyMMddHH:mm:ss
			/// </summary>
			private string makeLinkDateTime3() {
				StringBuilder builder = new StringBuilder();
				builder.Append(System.DateTime.Now.ToString("yyyyMMddHH:mm:ss"));
				return builder.ToString();
			}
		/// <summary>Create a Linked document or file string</summary>
		private string makeLinkedDocInfo(string linkPath, string synchronize, string linkDateTime) {

      // Lines are joined with "\n" only, and each one, including the last, ends with it.
      StringBuilder sb = new StringBuilder("~~SYNC=");
      sb.Append(synchronize);
      sb.Append("\n");
			sb.Append("~~CREATETIME=");
			sb.Append(linkDateTime);
			sb.Append("\n");
			sb.Append("~~FILENAME=");
			sb.Append(linkPath);
			sb.Append("\n");
			return sb.ToString();

		}

				/// <summary>
				/// The path is split at 40 characters over two columns; "a"x50 gives 40 in ADDRESS1
				/// and 10 in ADDRESS2. Anything past 80 stays in ADDRESS2 uncut.
				/// </summary>
				private string makeAddress1(string filePath) {
				StringBuilder sb = new StringBuilder();
				if(filePath.Length>40)
					sb.Append(filePath.Substring(0,40));
				else
					sb.Append(filePath);
				return sb.ToString();
				}
			private string makeAddress2(string filePath) {
				StringBuilder sb = new StringBuilder("");
				if(filePath.Length>40)
					sb.Append(filePath.Substring(40));
				return sb.ToString();
				}
}
}

/*
 * Wraps a GoldMine COM data object behind static methods. Each method builds a GMAPI request in
 * XML, sends it through ExecuteCommand and reads an integer code back from the reply. Each public
 * method picks a call name and a list of name/value pairs; BuildXml turns them into a GMAPI
 * element stamped with the stored session ID, and ExecXml executes it, loads the reply into a
 * fresh XmlDocument and parses the code. GMW_LoadAPI has to succeed first, because it is the only
 * place the session ID gets stored, and GMW_UnloadAPI clears it again. Several methods then pull a
 * result string or named data nodes out of the reply and append them to a caller's StringBuilder.
 */
using System;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;
using log4net;

namespace com.peltatec.inaport.db.goldmine
{
	/// <summary>
	/// GoldMine XML API wrapper (COM interface)
	/// </summary>
	public class GMXmlApi
	{
        /// <summary>
        /// Single COM object shared by every call; the GMXml property creates it on first use, and
        /// nothing here releases it.
        /// </summary>
        private static GMXMLAPI.IGoldMineData m_gmxml;
        /// <summary>
        /// Session ID returned by a successful LoadAPI and written into every request built by
        /// BuildXml; GMW_UnloadAPI sets it back to null.
        /// </summary>
        private static string m_sessionID;
        /// <summary>
        /// Debug logger named after this class's full name with a "debug." prefix.
        /// </summary>
        private static ILog dlog = LogManager.GetLogger("debug." + typeof(GMXmlApi).FullName);

        #region Constructor
        /// <summary>
        /// Private, so the class is only used through its static members.
        /// </summary>
        private GMXmlApi()
		{
        }
        #endregion

        #region properties
        private static GMXMLAPI.IGoldMineData GMXml 
        { 
            get 
            {
                // Lazy creation: the COM object is only built when the first request is executed.
                if (m_gmxml == null)
                {
                    m_gmxml = new GMXMLAPI.GoldMineDataClass();
                }
                return m_gmxml;
            }
        }
        #endregion
        #region Private methods

        /// <summary>
        /// Builds a request without a SessionID attribute, which LoadAPI needs because no session
        /// exists yet. The text is joined by hand, so the call name, each name and each value go
        /// through SecurityElement.Escape; a value a&lt;b, for example, is sent as a&amp;lt;b. Each
        /// pair needs at least two entries, index 0 the name and index 1 the value, or the indexer
        /// throws. A null pair list gives a GMAPI element with no data children.
        /// </summary>
        private static string BuildXmlNoSessionID (string call, 
                        string[][] nvPairs)
        {
            StringBuilder b = new StringBuilder ("<GMAPI call=\"" + SecurityElement.Escape (call) + "\">");
            if (nvPairs != null) 
            {
                for (int i = 0; i < nvPairs.Length; i++) 
                {
                    string[] arr = nvPairs [i];
                    b.Append ("<data name=\"" + SecurityElement.Escape (arr [0]) + "\">" + SecurityElement.Escape (arr [1]) + "</data>");
                }
            }
            b.Append ("</GMAPI>");
            return b.ToString ();
        }


        /// <summary>
        /// Builds a request for an open session: a GMAPI element with call and SessionID attributes
        /// and one data child per pair. Call DB_Top with Area 3, for example, gives GMAPI
        /// call="DB_Top" SessionID=... containing data name="Area" with text 3. XmlTextWriter
        /// escapes text itself, so no manual escaping is applied here. A null pair list and an
        /// empty array both produce no data children.
        /// </summary>
        private static string BuildXml(string call, 
                                       string[][] nvPairs)
        {
            StringBuilder sb = new StringBuilder();
            XmlTextWriter w = new XmlTextWriter (new StringWriter(sb));
            w.WriteStartElement("GMAPI");
            w.WriteAttributeString("call", call);
            w.WriteAttributeString("SessionID", m_sessionID);
            if (nvPairs != null)
            {
                for (int i = 0; i < nvPairs.Length; ++i)
                {
                    string[] nvPair = nvPairs[i];
                    w.WriteStartElement("data");
                    w.WriteAttributeString("name", nvPair[0]);
                    w.WriteString(nvPair[1]);
                    w.WriteEndElement();
                }
            }
            w.WriteEndElement();
            return sb.ToString();
        }

        /// <summary>
        /// Runs a request through the COM object and loads the reply into the caller's document so
        /// later steps can read more from it. Returns the code attribute of the root's first child,
        /// parsed as an integer. A reply with no child, no code attribute or a non-numeric code
        /// throws instead of returning.
        /// </summary>
        private static int ExecXml(string xml, XmlDocument resDoc)
        {
            // Execute, Return Result and Code of Return
            string retXml = GMXml.ExecuteCommand(xml);
            resDoc.LoadXml(retXml);
            return int.Parse(resDoc.DocumentElement.ChildNodes.Item(0).Attributes["code"].Value);
        }

        /// <summary>
        /// Reads the text of the same first child that carries the code, so it only gives a
        /// meaningful value after ExecXml has filled resDoc.
        /// </summary>
        private static string GetResult(XmlDocument resDoc)
        {
            // Get the ret_element result as string
            return resDoc.DocumentElement.ChildNodes.Item(0).InnerText;
        }

        #endregion

        #region Public methods

        #region Connection ----------------------------------------------------------
        /// <summary>
        /// Starts a session, sending the user name and password both as GoldMine credentials and as
        /// SQL credentials, and the three directories as SysDir, GoldDir and ComDir.
        /// </summary>
        public static int GMW_LoadAPI(string sysDir, string baseDB, string contactDB, 
            string userNameUC, string userPassWordUC)
        {
            string xml = BuildXmlNoSessionID("LoadAPI", new string[][]{
                     new string[]{"User", userNameUC}, 
                     new string[]{"Password", userPassWordUC},
                     new string[]{"SysDir", sysDir}, 
                     new string[]{"GoldDir", baseDB}, 
                     new string[]{"ComDir", contactDB}, 
                     new string[]{"SQLUser", userNameUC}, 
                     new string[]{"SQLPassword", userPassWordUC}
                    });
            XmlDocument resDoc = new XmlDocument();
            int nR = ExecXml (xml, resDoc);
            // Codes 0 and 1 both count as success here, and the session ID is taken from the
            // reply's root element; any other code leaves the previously stored ID in place.
            if (nR == 0 || nR == 1) {
                m_sessionID = resDoc.DocumentElement.Attributes ["SessionID"].Value;
            }
            return nR;
        }

        public static int GMW_UnloadAPI()
        {
            string xml = BuildXml("UnloadAPI", null);
            XmlDocument resDoc = new XmlDocument();
            int nRes = ExecXml(xml, resDoc);
            // The ID is dropped whatever code came back, so later requests no longer carry the old
            // session.
            m_sessionID = null;

            return nRes;
        }
        #endregion

        #region database --------------------------------------------------
        /// <summary>
        /// Opens a table. A code of 0 or below is returned as is, while a reply with code 1 and
        /// result text 5 makes the method return 5, so the positive code itself is never seen by
        /// the caller.
        /// </summary>
        public static int GMW_DB_Open(string tblName)
        {
            string xml = BuildXml ("DB_Open", 
                new string[][]{
                    new string[]{"Table", tblName}
                });
            XmlDocument resDoc = new XmlDocument();
            int nRes = ExecXml (xml, resDoc);
            if (nRes > 0) {
                nRes = int.Parse (GetResult (resDoc));
            }
            return nRes;
        }

        public static int GMW_DB_Close(int workArea)
        {
            string xml = BuildXml("DB_Close", new string[][]{
                    new string[]{"Area", Convert.ToString(workArea)}
                 });
            XmlDocument resDoc = new XmlDocument();
            return ExecXml(xml, resDoc);
        }

        public static int GMW_DB_SetOrder(int workArea, string index)
        {
            string xml = BuildXml("DB_SetOrder", new string[][]{
                     new string[]{"Area", Convert.ToString(workArea)}, 
                     new string[]{"Tag", index}
                 });
            XmlDocument resDoc = new XmlDocument();

            return ExecXml(xml, resDoc);
        }

        public static int GMW_DB_Seek(int workArea,string seekVal)
        {
            string xml = BuildXml("DB_Seek", new string[][]{
                     new string[]{"Area", Convert.ToString(workArea)}, 
                     new string[]{"Expression", seekVal}
                 });
            XmlDocument resDoc = new XmlDocument();

            // The seek outcome is only the code; nothing is read from the reply's result text.
            int result = ExecXml (xml, resDoc);
            return result;
        }

        public static int GMW_DB_Top(int workArea)
        {
            string xml = BuildXml ("DB_Top", 
                new string[][]{
                    new string[]{"Area", Convert.ToString (workArea)}
                 });
            XmlDocument resDoc = new XmlDocument();

            return ExecXml (xml, resDoc);
        }

        /// <summary>
        /// skipNo is a short, so only moves within its range can be requested; the value is logged
        /// before the call and the returned code after it.
        /// </summary>
        public static int GMW_DB_Skip(int workArea, short skipNo) {
            dlog.Debug ("DB_Skip: " + Convert.ToString (skipNo));
            string xml = BuildXml("DB_Skip", new string[][]{
                     new string[]{"Area", Convert.ToString(workArea)}, 
                     new string[]{"Skip", Convert.ToString(skipNo)}
                 });
            XmlDocument resDoc = new XmlDocument();

            int result = ExecXml(xml, resDoc);
            dlog.Debug ("DB_Skip: returning " + result.ToString ());
            return result;
        }

        /// <summary>
        /// On a positive code the field's text is appended to fieldBuffer rather than replacing its
        /// contents, so a caller reusing the builder has to clear it first.
        /// </summary>
        public static int GMW_DB_Read (int workArea,
            string fieldName, 
            StringBuilder fieldBuffer, 
            int bufferSize)
        {
            string xml  = BuildXml("DB_Read", new string[][]{
                     new string[]{"Area", Convert.ToString(workArea)},
                     new string[]{"Field", fieldName}
                 });
            XmlDocument resDoc = new XmlDocument();

            int status = ExecXml(xml, resDoc);
            if (status > 0)
            {
                string val = GetResult(resDoc);
                fieldBuffer.Append(val);
            }
            return status;
        }

        public static int GMW_DB_Replace(int workArea,
            string fieldName,
            StringBuilder fieldBuffer,
            int addTo) {
            // Sends fieldBuffer's current text as NewValue and addTo as the Append entry,
            // converted to its decimal string; the builder itself is left unchanged.
            string xml = BuildXml("DB_Replace", new string[][]{
                     new string[]{"Area", Convert.ToString(workArea)},
                     new string[]{"Field", fieldName},
                     new string[]{"NewValue", fieldBuffer.ToString()},
                     new string[]{"Append", Convert.ToString(addTo)}
                 });

            XmlDocument resDoc = new XmlDocument();

            return ExecXml(xml, resDoc);
        }

        /// <summary>
        /// Adds a record in the given work area and, on a positive code, appends the reply's result
        /// text to recID.
        /// </summary>
        public static int GMW_DB_Append(int workArea, StringBuilder recID)
        {
            string xml = BuildXml("DB_Append", new string[][]{
                     new string[]{"Area", Convert.ToString(workArea)}
                 });
            XmlDocument resDoc = new XmlDocument();

            int status = ExecXml(xml, resDoc);
            if (status > 0)
            {
                string val = GetResult(resDoc);
                recID.Append(val);
            }
            return status;
        }
        #endregion

        #region Contacts --------------------------------------------------

        /// <summary>
        /// Sends WriteContact with an empty pair array, which produces no data children, so only
        /// the call name and session ID reach the server. Unlike the DB_ methods, only code 1
        /// counts as success, and the new RECID is read from the Return data node rather than
        /// through GetResult. If either node is absent, SelectSingleNode returns null and the
        /// chained call throws.
        /// </summary>
        public static int CreateContact(StringBuilder recID) {
            dlog.Debug ("CreateContact:");
            string xml = BuildXml("WriteContact", new string[][]{});
            XmlDocument resDoc = new XmlDocument();

            int status = ExecXml(xml, resDoc);
            dlog.Debug ("WriteContact: res = " + resDoc + "  resDoc: " + XMLDoc_ToString (resDoc));
            if (status == 1) {
                XmlNode outp = resDoc.DocumentElement.SelectSingleNode ("data[@name='Return']").SelectSingleNode ("data[@name='RECID']");
                recID.Append(outp.InnerText);
                dlog.Debug("WriteContact: recid = " + recID.ToString());
            }
            return status;
        }

        /// <summary>
        /// Adds a notes record for an account; on code 1 the new notes ID is read from the
        /// NOTESRECID entry inside Return and appended to recID.
        /// </summary>
        public static int WriteContactNotes (string acntNo, string notes, StringBuilder recID) {
            dlog.Debug ("WriteContactNotes: acntNo: " + acntNo + "  notes: " + notes);
            string xml = BuildXml ("WriteContactNotes", new string[][]{
                     new string[]{"Accountno", acntNo}, 
                     new string[]{"Notes", notes}
                 });
            XmlDocument resDoc = new XmlDocument();

            int status = ExecXml(xml, resDoc);
            dlog.Debug("WriteContactNotes: status = " + status.ToString() + "  resDoc: " + XMLDoc_ToString (resDoc));
            if (status == 1) {
                XmlNode outp = resDoc.DocumentElement.SelectSingleNode ("data[@name='Return']").SelectSingleNode ("data[@name='NOTESRECID']");
                recID.Append(outp.InnerText);
                dlog.Debug("WriteContactNotes: recid = " + recID.ToString());
            }
            return status;
        }

        /// <summary>
        /// Reuses the WriteContactNotes call but identifies the record by Recid and sends fldName
        /// itself as the data name, so the field name reaches the server exactly as given.
        /// </summary>
        public static int UpdateNote (string recid, string fldName, string val) {
            dlog.Debug ("UpdateNote: recid: " + recid + "  fldname: " + fldName + "  val: " + val);
            string xml = BuildXml ("WriteContactNotes", new string[][]{
                new string[]{"Recid", recid}, 
                new string[]{fldName, val}
            });
            XmlDocument resDoc = new XmlDocument();
            int status = ExecXml(xml, resDoc);
            return status;
        }

        /// <summary>
        /// Creates a case for an account with the given number; on code 1 the RECID inside Return
        /// is appended to recID, with the same null-node behaviour as CreateContact.
        /// </summary>
        public static int WriteCase (string acntNo, string caseNo, StringBuilder recID) {
            dlog.Debug("WriteCase: acntNo: " + acntNo + "  caseNo: " + caseNo);
            string xml = BuildXml("WriteCase", new string[][]{
                     new string[]{"Accountno", acntNo},
                     new string[]{"Number", caseNo}
                 });
            XmlDocument resDoc = new XmlDocument();

            int status = ExecXml(xml, resDoc);
            dlog.Debug("WriteCase: res = " + resDoc + "  resDoc: " + XMLDoc_ToString(resDoc));
            if (status == 1) {
                XmlNode outp = resDoc.DocumentElement.SelectSingleNode("data[@name='Return']").SelectSingleNode("data[@name='RECID']");
                recID.Append(outp.InnerText);
                dlog.Debug ("WriteCase: recid = " + recID.ToString ());
            }
            return status;
        }

        /// <summary>
        /// Routes a NOTES field, matched without regard to case (so "notes" also qualifies), to
        /// WriteContactNotes and every other field to WriteContact, both keyed by Recid. A null
        /// fldName throws at the comparison.
        /// </summary>
        public static int UpdateContact (string recid, string fldName, string val) {
            dlog.Debug ("UpdateContact: recid: " + recid + "  fldname: " + fldName + "  val: " + val);
            string xml;
            if (fldName.Equals("NOTES", StringComparison.OrdinalIgnoreCase)) {
                xml = BuildXml("WriteContactNotes", new string[][]{
                         new string[]{"Recid", recid},
                         new string[]{fldName, val}
                     });
            } else {
                xml = BuildXml("WriteContact", new string[][]{
                         new string[]{"Recid", recid},
                         new string[]{fldName, val}
                     });
            }
            XmlDocument resDoc = new XmlDocument();

            int status = ExecXml(xml, resDoc);
            return status;
        }

        /// <summary>
        /// Changes one field of an existing case, using fldName directly as the data name, and
        /// returns only the code.
        /// </summary>
        public static int UpdateCase (string recid, string fldName, string val) {
            dlog.Debug ("UpdateCase: recid: " + recid + "  fldname: " + fldName + "  val: " + val);
            string xml = BuildXml("WriteCase", new string[][]{
                     new string[]{"Recid", recid},
                     new string[]{fldName, val}
                 });
            XmlDocument resDoc = new XmlDocument();

            int status = ExecXml(xml, resDoc);
            return status;
        }

        #endregion

        #region Utility functions ---------------------------------------------
        public static int GMW_DB_Delete(int workArea)
        {
            string xml = BuildXml("DB_Delete", new string[][]{
                     new string[]{"Area", Convert.ToString(workArea)}
                 });
            XmlDocument resDoc = new XmlDocument();

            return ExecXml(xml, resDoc);
        }

        public static int GMW_DB_Unlock(int workArea)
        {
            string xml = BuildXml("DB_Unlock", new string[][]{
                     new string[]{"Area", Convert.ToString(workArea)}
                 });
            XmlDocument resDoc = new XmlDocument();

            return ExecXml(xml, resDoc);
        }
        #endregion

        /// <summary>
        /// Hands the whole reply document back through the ref parameter whatever the code, so
        /// callers have to check the returned status before relying on its content.
        /// </summary>
        public static int GMW_GetLicenseInfo(ref XmlDocument xmlLicInfo) {
            dlog.Debug ("GMW_GetLicenseInfo: entry");
            string xml = BuildXml ("GetLicenseInfo", null);
            XmlDocument resDoc = new XmlDocument();
            int status = ExecXml (xml, resDoc);
            xmlLicInfo = resDoc;
            dlog.Debug ("GMW_GetLicenseInfo: status = " + status.ToString () + "  xmlLicInfo = " + XMLDoc_ToString (xmlLicInfo));
            return status;
        }

        /// <summary>
        /// Pretty-prints a document for the debug log: indented, without an XML declaration and
        /// with each attribute on its own line.
        /// </summary>
        private static string XMLDoc_ToString(XmlDocument doc) {
            StringBuilder builder = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;
            settings.NewLineOnAttributes = true;

            XmlWriter writer = XmlWriter.Create(builder, settings);
            doc.WriteContentTo(writer);
            writer.Flush();
            return builder.ToString();
        }

        /// <summary>
        /// Sends GetUserAccess with no pairs. Returns 1 only when the code is 1, option is 100 and
        /// the MASTER entry under Return reads exactly "1"; any other option, code or value gives
        /// 0. A Return node without a MASTER entry makes the InnerText access throw.
        /// </summary>
        private static int GMW_UserAccess(int option) {
            string xml = BuildXml("GetUserAccess", null);
            XmlDocument resDoc = new XmlDocument();
            int status = ExecXml(xml, resDoc);
            XmlNode outp;
            string outp_val;
            if (status == 1) {
                outp = resDoc.DocumentElement.SelectSingleNode("data[@name='Return']");
                if (outp != null && option == 100) {
                    outp_val = outp.SelectSingleNode("data[@name='MASTER']").InnerText;
                    if (outp_val.Equals("1")) {
                        return 1;
                    } else {
                        return 0;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Makes two calls: GetUserMemberships yields a comma-separated list of group keys, and
        /// GetGroupName turns that list into names, one data node per key. For example,
        /// USERGROUPSLIST "A1,B2," loses its trailing comma, GetGroupName is sent "A1,B2", and the
        /// result holds the texts of the nodes named A1 and B2 in that order. An empty array comes
        /// back when the first code is not 1, the list is empty, or the second code is not 1.
        /// </summary>
        public static string[] GetUserMemberships (string userName) {
            dlog.Debug ("GetUserMemberships: user name = " + userName);
            string xml = BuildXml ("GetUserMemberships", 
                new string[][]{
                    new string[]{"UserID", userName}
                 });

            XmlDocument resDoc = new XmlDocument ();
            int status = ExecXml (xml, resDoc);

            string[] outputList = new string[0];
            if (status == 1) { 
                XmlNode outp = resDoc.DocumentElement.SelectSingleNode ("data[@name='Return']");
                XmlNode membership = outp.SelectSingleNode ("data[@name='USERGROUPSLIST']");
                string list = membership.InnerText;
                dlog.Debug ("GetUserMemberships: group list = " + list);
                if (list != null && !list.Equals ("")) { 
                    if (list.EndsWith (",")) { 
                        // Only one trailing comma is removed; without this step Split would yield
                        // an empty last key and a lookup for a node with an empty name.
                        list = list.Remove (list.LastIndexOf (','), 1);
                    }
                    xml = BuildXml ("GetGroupName", 
                        new string[][]{
                            new string[]{"GroupList", list}
                        });
                    resDoc = new XmlDocument ();
                    status = ExecXml (xml, resDoc);
                    if (status == 1) { 
                        outp = resDoc.DocumentElement.SelectSingleNode ("data[@name='Return']");
                        string[] memberlist = list.Split (',');

                        // The output keeps one slot per key, so a key with no matching node leaves
                        // null at its position instead of shortening the array.
                        outputList = new string[memberlist.Length];
                        for (int i = 0; i < memberlist.Length; i++) { 
                            membership = outp.SelectSingleNode ("data[@name='" + memberlist [i] + "']");
                            if (membership != null) { 
                                outputList [i] = membership.InnerText;
                            } else { 
                                dlog.Fatal ("GetUserMemberships: no node found for " + memberlist [i]);
                            }
                        }
                    }
                }
            }
            return outputList;
        }
        #endregion
    }
}

/*
 * Holds SMTP settings (server, port, authentication choice, login, password and TLS flag), writes
 * them to and reads them from XML elements through the ConfigBase helpers, and sends mail with
 * them. save and load use the same element names, so a saved object loads back into the same
 * fields. The password goes through encrypt on save and decrypt on load. sendMsg reads the fields
 * at call time, so any setter called before it affects the next message.
 */
using System;
using System.Xml;
using System.IO;
using System.Net.Mail;
using System.Security;
using log4net;
using com.peltatec.utils;
using com.peltatec.utils.config;

using com.peltatec.inaport.exceptions;

namespace com.peltatec.inaport.config
{
	public class EmailConfig : ConfigBase
	{
	
		/// <summary>
		/// Logger named "debug." plus the full class name; every debug call checks IsDebugEnabled
		/// first, so message strings are built only when that logger is on.
		/// </summary>
		static private ILog dlog = LogManager.GetLogger("debug."+typeof(EmailConfig).FullName);
	
		private string m_serverName ;
		/// <summary>
		/// Defaults to 25 and keeps that value on load when the XML has no portNo element.
		/// </summary>
		private int    m_portNo     = 25;
		/// <summary>
		/// Of the three authentication flags, sendMsg reads only authDefault and authSpecify,
		/// checking authDefault first; within this class authNone is only stored, saved and loaded.
		/// </summary>
		private bool   m_authNone;
		private bool   m_authDefault;
		private bool   m_authSpecify;
        public bool EnableTLS { get; set; }
		private string m_login;
		private string m_password;

        public EmailConfig() : base()
		{
			//EMPTY - All members get default values.
		}

         public override XmlElement save(XmlDocument doc, string objName) 
		{
			XmlElement base_node = base.save(doc, objName);
						
			addNode(doc, base_node, "serverName", m_serverName);
			addNode(doc, base_node, "portNo", m_portNo);
			addNode(doc, base_node, "authNone", m_authNone);
			addNode(doc, base_node, "authDefault", m_authDefault);
			addNode(doc, base_node, "authSpecify", m_authSpecify);
            addNode(doc, base_node, "login", m_login);
			addNode(doc, base_node, "password", encrypt(m_password));
            addNode(doc, base_node, "EnableTLS", this.EnableTLS);

			return base_node;
		}

		public override object load(XmlNode root) {
			return load(this, root);
		}

		/// <summary>
		/// Loads the base fields first, then walks the direct children of root and fills loadObj by
		/// element name. Unknown elements are ignored, and a missing element leaves its field as it
		/// was.
		/// </summary>
		public object load(EmailConfig loadObj, XmlNode root) 
        {
			base.load(loadObj, root);
			XmlNodeList childNodes = root.ChildNodes;
			XmlNode node;
			for(int i=0; i<childNodes.Count; ++i) {
				node = childNodes.Item(i);
				if (node.Name.Equals("serverName")) {
					loadObj.m_serverName = getNodeStr(node);
				} else if (node.Name.Equals("portNo")) {
					loadObj.m_portNo = getNodeInt(node);
				} else if (node.Name.Equals("authNone") ) {
					loadObj.m_authNone = getNodeBool(node);
				} else if (node.Name.Equals("authDefault")) {
					loadObj.m_authDefault = getNodeBool(node);
				} else if (node.Name.Equals("authSpecify")) {
					loadObj.m_authSpecify = getNodeBool(node);
				} else if (node.Name.Equals("login")) {
					loadObj.m_login = getNodeStr(node);
				} else if (node.Name.Equals("password")) {
					loadObj.m_password = decrypt(getNodeStr(node));
                }
                else if (node.Name.Equals("EnableTLS")) {
                    loadObj.EnableTLS = getNodeBool(node);
                }

            }
            return loadObj;
		}

		public string getServerName() {
			return m_serverName;
		}
		public void setServerName(string name) {
			m_serverName = name;
		}
		public int getPortNo() {
			return m_portNo;
		}
		public void setPortNo(int portNo) {
			m_portNo = portNo;
		}
		public string getPortNoStr() {
			return Convert.ToString(m_portNo);
		}
		/// <summary>
		/// Convert.ToInt32 throws FormatException for non-numeric text and gives 0 for null.
		/// </summary>
		public void setPortNoStr(string portNo) {
			m_portNo = Convert.ToInt32(portNo);
		}

		public bool getAuthNone() {
			return m_authNone;
		}
		public void setAuthNone(bool auth) {
			m_authNone = auth;
		}
		public bool getAuthDefault() {
			return m_authDefault;
		}
		public void setAuthDefault(bool auth) {
			m_authDefault = auth;
		}
		public bool getAuthSpecify() {
			return m_authSpecify;
		}
		public void setAuthSpecify(bool auth) {
			m_authSpecify = auth;
		}

		public string getLogin() {
			return m_login;
		}
		public void setLogin(string login) {
			m_login = login;
		}

		public string getPassword() {
			return m_password;
		}
		public void setPassword(string pwd) {
			m_password = pwd;
		}



		
		/// <summary>
		/// True whenever a server name is set; port, authentication and login are not checked.
		/// </summary>
		public bool isConfigured()
		{
			if ( (m_serverName == null) || (m_serverName.Length == 0) ) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// The server and address checks run before the try block, so those MVExceptions reach the
		/// caller unwrapped. Anything thrown while building or sending the message is logged as
		/// fatal and rethrown as EMAIL_FAIL.
		/// </summary>
		public void sendMsg(string to, 
			                string from,
                            string cc,
			                string subject,
						    string msg, 
							string[] attachments)
		{
				if (dlog.IsDebugEnabled) {
					dlog.Debug("sendMsg: server: " + m_serverName + 
								"  port: " + m_portNo + 
                                "  to: " + to + 
                                "  subject: " + subject);
				}
				if (m_serverName == null || m_serverName.Length <= 0) {
					throw new MVException(MVErrors.EMAIL_NO_SERVER);
				}
				if ((to == null || to.Length <= 0) || ( from == null || from.Length <= 0 ) ){
					throw new MVException(MVErrors.EMAIL_NO_TOFROM);
				}
				// Created outside the try so the finally block can reach its attachments even when
				// the client or an address fails.
				MailMessage drsMsg = new MailMessage();
				try 
				{
					SmtpClient  smtpMsg   = new SmtpClient(m_serverName, m_portNo);

					// If both flags are set, authDefault wins; with neither set, no credentials
					// are given to the client.
					if (m_authDefault) {
						smtpMsg.UseDefaultCredentials = true;
					}
					else if (m_authSpecify) {
						System.Net.NetworkCredential nc = new System.Net.NetworkCredential(m_login, m_password);
						smtpMsg.Credentials = nc;
					}
					smtpMsg.EnableSsl = EnableTLS;

					// MailAddressCollection.Add takes a comma-separated list, so two addresses
					// joined by ';' become two recipients. An invalid address throws and ends as
					// EMAIL_FAIL.
					drsMsg.To.Add( to.Replace(';', ',') );
                    drsMsg.From = new MailAddress(from);
					if (!string.IsNullOrEmpty(cc)) {
						drsMsg.CC.Add( cc.Replace(';', ',')  );
					}
					drsMsg.Subject = subject;
					drsMsg.Body = msg;

					if (attachments != null && attachments.Length > 0) {
						for(int i=0; i < attachments.Length; ++i) {
							string filename = attachments[i];
							if (dlog.IsDebugEnabled) {
								dlog.Debug("sendMsg: adding attachment: " + filename );
							}
							
							// Each attachment keeps the file open until it is disposed below; a
							// missing file throws here and ends in exception 1210.
							Attachment attachment = new Attachment(filename, "application/octet-stream");
						  
							// The MIME disposition carries the file's creation, write and access
							// times and its bare name without the directory, so the recipient sees
							// only the file name.
							System.Net.Mime.ContentDisposition disposition = attachment.ContentDisposition;
							disposition.CreationDate = File.GetCreationTime(filename);
							disposition.ModificationDate = File.GetLastWriteTime(filename);
							disposition.ReadDate = File.GetLastAccessTime(filename);
							disposition.FileName = Path.GetFileName(filename);

							drsMsg.Attachments.Add(attachment);
						}
					}

					smtpMsg.Send(drsMsg);
					
				} catch (Exception e) {
					String s = Logging.BuildExceptionMsg(e);
					dlog.Fatal(s);
					throw new MVException(MVErrors.EMAIL_FAIL, new string[] { Logging.BuildExceptionMsg(e,false) });
				} finally {
					// sent or not, the files are let go (under Mono disposing the message alone does not)
					foreach (Attachment a in drsMsg.Attachments)
						a.Dispose();
				}
		}

	}
}

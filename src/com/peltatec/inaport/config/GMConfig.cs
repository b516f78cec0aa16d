/*
 * Holds GoldMine connection settings: install and base paths, contact set names, user credentials,
 * a GM6 flag, and a separate group of SQL server settings with its own on/off flag. save writes
 * each field as a named child node under the element that ConfigBase creates, with both passwords
 * passed through encrypt. load walks the child nodes and reads each value back by name, passing
 * the passwords through decrypt. The setters raise a dirty flag that isDirty reports, and a save
 * or load on the same instance lowers it.
 */
using System;
using System.Xml;

using com.peltatec.utils;
using com.peltatec.utils.config;

using com.peltatec.inaport.exceptions;

namespace com.peltatec.inaport.config
{
	/// <summary>
	/// GoldMine connection settings. Every setter marks the object dirty; save and load clear the
	/// flag.
	/// </summary>
	public class GMConfig : ConfigBase
	{

		/// <summary>
		/// These paths are defaults for a new object; load replaces each one only when the file has
		/// a node of the same name.
		/// </summary>
		private String gmHomeDir = @"C:\Program Files\GoldMine";
		private String gmBase = @"C:\Program Files\GoldMine\GMBase";
		private String gmContactSetLong = "";
		private String gmContactSetShort = "";
		private String gmUserName = "";
		private String gmUserPwd = "";		
		/// <summary>
		/// Starts true, so a fresh object loaded from a file with no m_isGM6 node stays marked as
		/// GM6.
		/// </summary>
		private bool   m_isGM6 = true;

		/// <summary>
		/// Nothing in this class checks the SQL fields against this flag; all of them are stored,
		/// copied and saved whatever its value.
		/// </summary>
		private bool   m_isGMSQL = false;
		private String gmSQLUserName = "";
		private String gmSQLUserPwd = "";
		private String gmSQLServer = "";
		private String gmSQLGMBaseDatabase = "";
		private String gmSQLContactDatabase = "";

		/// <summary>
		/// Not written to the file. It only tracks edits made to this instance since its last save
		/// or load.
		/// </summary>
		private bool   m_isDirty = false;

		public GMConfig() : base()
		{
			//EMPTY - All members get default values.
		}

		/// <summary>
		/// Copy constructor: strings are immutable, so sharing them gives an independent copy, and
		/// the copy starts clean.
		/// </summary>
		public GMConfig(GMConfig orig) : base()
		{
			// Only this class's fields are copied; the base part is built fresh by base().
			gmHomeDir            = orig.gmHomeDir;
			gmBase               = orig.gmBase;
			gmContactSetLong     = orig.gmContactSetLong;
			gmContactSetShort    = orig.gmContactSetShort;
			gmUserName           = orig.gmUserName;
			gmUserPwd            = orig.gmUserPwd;
			m_isGM6              = orig.m_isGM6;
			m_isGMSQL            = orig.m_isGMSQL;
			gmSQLUserName        = orig.gmSQLUserName;
			gmSQLUserPwd         = orig.gmSQLUserPwd;
			gmSQLServer          = orig.gmSQLServer;
			gmSQLGMBaseDatabase  = orig.gmSQLGMBaseDatabase;
			gmSQLContactDatabase = orig.gmSQLContactDatabase;
		}

		public bool isDirty() {
			return m_isDirty;
		}

		public override XmlElement save(XmlDocument doc, string objName) 
		{
			XmlElement base_node = base.save(doc, objName);
						
			addNode(doc, base_node, "gmHomeDir", gmHomeDir);
			addNode(doc, base_node, "gmBase", gmBase);
			addNode(doc, base_node, "gmContactSetLong", gmContactSetLong);
			addNode(doc, base_node, "gmContactSetShort", gmContactSetShort);
			addNode(doc, base_node, "gmUserName", gmUserName);
			// Both passwords are stored encrypted and decrypted on load; keep the two sides
			// matched.
			addNode(doc, base_node, "gmUserPwd", encrypt(gmUserPwd));
			// The node names for the two flags keep the m_ prefix and must match the names load
			// looks for, so renaming a field must not change its node name.
			addNode(doc, base_node, "m_isGM6", m_isGM6);
			
			addNode(doc, base_node, "m_isGMSQL", m_isGMSQL);
			addNode(doc, base_node, "gmSQLUserName", gmSQLUserName);
			addNode(doc, base_node, "gmSQLUserPwd", encrypt(gmSQLUserPwd));
			addNode(doc, base_node, "gmSQLServer", gmSQLServer);
			addNode(doc, base_node, "gmSQLGMBaseDatabase", gmSQLGMBaseDatabase);
			addNode(doc, base_node, "gmSQLContactDatabase", gmSQLContactDatabase);


			// Saving counts as persisting, even though the caller still has to write the document
			// out.
			m_isDirty = false;
			return base_node;
		}

		public override object load(XmlNode root) {
			return load(this, root);
		}

		public object load(GMConfig loadObj, XmlNode root) 
		{
			base.load(loadObj, root);					
			XmlNodeList childNodes = root.ChildNodes;
			// The name checks are separate ifs, not else-ifs. Because the names are distinct, at
			// most one matches; unknown names are skipped, and a name that appears twice leaves
			// the last value.
			for(int i=0; i<childNodes.Count; ++i) {
				XmlNode node = childNodes.Item(i);
				if (node.Name.Equals("gmHomeDir")) {
					loadObj.gmHomeDir = getNodeStr(node);						
				}
				if (node.Name.Equals("gmBase")) {
					loadObj.gmBase = getNodeStr(node);
				}
				if (node.Name.Equals("gmContactSetLong") ) {
					loadObj.gmContactSetLong = getNodeStr(node);
				}
				if (node.Name.Equals("gmContactSetShort") ) {
					loadObj.gmContactSetShort = getNodeStr(node);
				}
				if (node.Name.Equals("gmUserName") ) {
					loadObj.gmUserName = getNodeStr(node);
				}
				if (node.Name.Equals("gmUserPwd") ) {
					loadObj.gmUserPwd = decrypt(getNodeStr(node));
				}
				if (node.Name.Equals("m_isGM6") ) {
					loadObj.m_isGM6 = getNodeBool(node);
				}

				if (node.Name.Equals("m_isGMSQL") ) {
					loadObj.m_isGMSQL = getNodeBool(node);
				}
				if (node.Name.Equals("gmSQLUserName") ) {
					loadObj.gmSQLUserName = getNodeStr(node);
				}
				if (node.Name.Equals("gmSQLUserPwd") ) {
					loadObj.gmSQLUserPwd = decrypt(getNodeStr(node));
				}
				if (node.Name.Equals("gmSQLServer") ) {
					loadObj.gmSQLServer = getNodeStr(node);
				}
				if (node.Name.Equals("gmSQLGMBaseDatabase") ) {
					loadObj.gmSQLGMBaseDatabase = getNodeStr(node);
				}
				if (node.Name.Equals("gmSQLContactDatabase") ) {
					loadObj.gmSQLContactDatabase = getNodeStr(node);
				}

			}
			// This clears the flag on this instance, not on loadObj, when the two differ.
			m_isDirty = false;
			return loadObj;
		}

		/// <summary>
		/// Getters return the stored value unchanged, so callers may see the empty-string defaults,
		/// for example for the contact sets.
		/// </summary>
		public String getGMHomeDir() {
			return gmHomeDir;
		}

		/// <summary>
		/// Every setter marks the object dirty even when the new value equals the old one, so
		/// setGMUserName("") on a new object makes isDirty return true.
		/// </summary>
		public void setGMHomeDir(String dir) {
			gmHomeDir = dir;
			m_isDirty= true;
		}

		public String getGMBase() {
			return gmBase;
		}

		public void setGMBase(String gmbase) {
			gmBase = gmbase;
			m_isDirty= true;
		}

		public String getGMContactSetLong() {
			return gmContactSetLong;
		}

		public void setGMContactSetLong(String dir) {
			gmContactSetLong = dir;
			m_isDirty= true;
		}

		public String getGMContactSetShort() {
			return gmContactSetShort;
		}

		public void setGMContactSetShort(String dir) {
			gmContactSetShort = dir;
			m_isDirty= true;
		}

		public String getGMUserName() {
			return gmUserName;
		}

		public void setGMUserName(String name) {
			gmUserName = name;
			m_isDirty= true;
		}



		public String getGMUserPwd() {
			return gmUserPwd;
		}

		public void setGMUserPwd(String pwd) {
			gmUserPwd = pwd;
			m_isDirty= true;
		}

		
		public String getGMSQLUserName() {
			return gmSQLUserName;
		}

		public void setGMSQLUserName(String name) {
			gmSQLUserName = name;
			m_isDirty= true;
		}

		public String getGMSQLUserPwd() {
			return gmSQLUserPwd;
		}

		public void setGMSQLUserPwd(String pwd) {
			gmSQLUserPwd = pwd;
			m_isDirty= true;
		}

		public String getGMSQLServer() {
			return gmSQLServer;
		}

		public void setGMSQLServer(String dir) {
			gmSQLServer = dir;
			m_isDirty= true;
		}

		public String getGMSQLGMBaseDatabase() {
			return gmSQLGMBaseDatabase;
		}

		public void setGMSQLGMBaseDatabase(String db) {
			gmSQLGMBaseDatabase = db;
			m_isDirty= true;
		}

		public String getGMSQLContactDatabase() {
			return gmSQLContactDatabase;
		}

		public void setGMSQLContactDatabase(String db) {
			gmSQLContactDatabase = db;
			m_isDirty= true;
		}
        
        /// <summary>
        /// The SQL flag is read alone. Its fields are still saved and loaded when it is false.
        /// </summary>
        public bool isGMSQL() {
			return m_isGMSQL;
		}

		/// <summary>
		/// Only the flag changes. The SQL fields keep their values, so turning the flag off and
		/// back on loses nothing.
		/// </summary>
		public void setIsGMSQL(bool b) {
			m_isGMSQL = b;
			m_isDirty = true;
		}

		public bool isGM6() {
			return m_isGM6;
		}
		/// <summary>
		/// Like setIsGMSQL, this changes only the flag and marks the object dirty; no other field
		/// is touched.
		/// </summary>
		public void setIsGM6(bool b) {
			m_isGM6 = b;
			m_isDirty = true;
		}
	}
}

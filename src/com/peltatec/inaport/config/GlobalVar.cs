/*
 * A named, typed variable: the name is the base key, an integer code picks string, number, boolean
 * or date, and the value is held as an object of the matching type. save writes the code and the
 * value's text form. load reads both and parses the text back with the loaded code. The string
 * constructor does the same through setTypeAsStr and then setValAsStr.
 */
using System;

using System.Xml;

using com.peltatec.utils;
using com.peltatec.utils.config;

using com.peltatec.inaport.exceptions;

namespace com.peltatec.inaport.config
{
	public class GlobalVar : ConfigBaseKeyed
	{

		public const int STRING  = 0;
		public const int DOUBLE  = 1;
		public const int BOOL    = 2;
		public const int DATE    = 3;
		
		
		public const string STRING_STR  = "string";
		public const string DOUBLE_STR  = "Number";
		public const string BOOL_STR    = "Boolean";
		public const string DATE_STR    = "Date";
	
		public const string DATEFMT     = "yyyy/MM/dd HH:mm";

		private int    m_type;
		
		private object m_val;

		public GlobalVar()
			: base()
		{}

		public GlobalVar(string name, int type, object val) 
		{
			setName(name);			
			setType(type);
			setVal(val);
		}

		/// <summary>
		/// The type must be set before the value, because setValAsStr parses according to m_type.
		/// </summary>
		public GlobalVar(string name, string type, string val) 
		{
			setName(name);			
			setTypeAsStr(type);
			setValAsStr(val);
		}

		
		public override XmlElement save(XmlDocument doc, string objName) 
		{
			XmlElement base_node = base.save(doc, objName);
						
			addNode(doc, base_node, "type", m_type );
			addNode(doc, base_node, "val", getValAsStr() );

			return base_node;
		}

		public override object load(XmlNode root) {
			return load(this, root);
		}

		/// <summary>
		/// The value is parsed after the loop, so it uses the final type code whatever order the
		/// type and val elements come in. A missing val gives "", which parses only for STRING.
		/// </summary>
		public object load(GlobalVar loadObj, XmlNode root) 
		{
			base.load(loadObj, root);					
			XmlNodeList childNodes = root.ChildNodes;
			string tmpVal = "";
			for(int i=0; i<childNodes.Count; ++i) {
				XmlNode node = childNodes.Item(i);
				if (node.Name.Equals("type") ) {
					loadObj.m_type = getNodeInt(node);						
				}
				if (node.Name.Equals("val") ) {
					tmpVal = getNodeStr(node);
				}					
			}
			loadObj.setValAsStr(tmpVal);
			return loadObj;
		}

		public string getName() {
			return getKey();
		}

		public void setName(string name) {			
			setKey(name);
		}

		public int getType() {
			return m_type;			
		}

		public void setType(int type) {
			m_type = type;			
		}

		public string getTypeAsStr()
		{
			switch(m_type) {
				case STRING : return STRING_STR;
				case DOUBLE : return DOUBLE_STR;
				case BOOL   : return BOOL_STR;
				case DATE   : return DATE_STR;
			}
			return STRING_STR;
		}

		/// <summary>
		/// Names are compared exactly and case-sensitively; an unknown name leaves m_type
		/// unchanged.
		/// </summary>
		public void setTypeAsStr(string typeStr)
		{
			if (typeStr.Equals(STRING_STR) ) {
				m_type = STRING;
				return;
			}
			if (typeStr.Equals(DOUBLE_STR) ) {
				m_type = DOUBLE;
				return;
			}
			if (typeStr.Equals(BOOL_STR) ) {
				m_type = BOOL;
				return;
			}
			if (typeStr.Equals(DATE_STR) ) {
				m_type = DATE;
			}			
		}

		public object getVal() {
			return m_val;
		}

		public void setVal(object val) {
			m_val = val;
		}

		/// <summary>
		/// Casts m_val to the CLR type for m_type, so a value passed to setVal must match the type
		/// or the cast throws; an unknown code gives null.
		/// </summary>
		public string getValAsStr()
		{
			switch(m_type) {
				case STRING : return (string)m_val ;
				case DOUBLE : return ((double)m_val).ToString();
				case BOOL   : return ((bool)m_val).ToString();
				case DATE   : return ((DateTime)m_val).ToString(DATEFMT);
			}
			return null;
		}

		/// <summary>
		/// A number or boolean that fails to parse surfaces as FormatException; only a failed date
		/// is wrapped as F_GVAR_PARSEDATE with the offending text. An unknown code leaves m_val
		/// unchanged.
		/// </summary>
		public void setValAsStr(string val)
		{
			switch(m_type) {
				case STRING : m_val = val; break;				
				case DOUBLE : m_val = Double.Parse(val) ; break;
				case BOOL   : m_val = bool.Parse(val) ; break;				
				case DATE   : 
					try {
						m_val = DateTime.Parse(val);
					} catch(System.FormatException) {
						throw new MVException(MVErrors.F_GVAR_PARSEDATE, new string[] { val } ) ;
					}
					break;
			}
		}
	}
}

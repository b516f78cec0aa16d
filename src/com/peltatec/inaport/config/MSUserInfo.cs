/*
 * Holds a user or team entry on top of UserInfo, with a flag saying which it is. The constructor
 * builds a display name when none is given, and save and load carry the flag in XML beside the
 * inherited fields. getId adds a suffix, so a team and a system user with the same base id get
 * different ids. Sorting compares the ToString text.
 */
using System;
using System.Text;
using System.Xml;
using log4net;

namespace com.peltatec.inaport.config {
	
	public class MSUserInfo : UserInfo, IComparable {
		static ILog dlog = LogManager.GetLogger ("debug." + typeof (MSUserInfo).FullName);
		
		private bool m_isTeam;
		
		public MSUserInfo() {
		}
		/// <summary>
		/// With no full name, a team takes its login plus " Team" unless the login already holds
		/// "team" in any case. So "Sales" becomes "Sales Team" and "TeamA" stays "TeamA". A
		/// non-team user gets the "NULL_VALUE" marker.
		/// </summary>
		public MSUserInfo (string id, string login, string fullName, bool isTeam) : base (){
			setId (id);
			setLogin (login);
			IsTeam = isTeam;
			
			if (string.IsNullOrEmpty (fullName)) {
				if (isTeam) {
					if (login.IndexOf ("Team", StringComparison.InvariantCultureIgnoreCase) == -1) {
						setFullName (login + " Team");
					} else {
						setFullName (login);
					}
				} else {
					setFullName ("NULL_VALUE");
				}
			} else {
				setFullName (fullName);
			}
		}
		public override String ToString() {
			StringBuilder b = new StringBuilder();
			b.Append (getLogin());
			b.Append(" (");
			b.Append (getFullName());
			b.Append (")");
			
			return b.ToString();
		}
		/// <summary>
		/// A null argument sorts before this instance, and other types throw. Equal logins are then
		/// ordered by full name, because the text compared is "login (fullName)".
		/// </summary>
		public int CompareTo (object other) {
			if (other == null) {
				return 1;
			}
			
			MSUserInfo o = other as MSUserInfo;
			if (o != null) {
				return ToString().CompareTo (o.ToString());
			} else {
				throw new ArgumentException ("CompareTo Object is not a MSUserInfo");
			}
		}
		
		public override XmlElement save(XmlDocument doc,
		                          String objName) {
			// The base element is written first and the isTeam child is appended to it.
			XmlElement e = base.save (doc, objName);
			
			addNode (doc, e, "isTeam", m_isTeam);
			
			return e;
		}
		
		public override object load(XmlNode root) {
			return load (this, root);
		}
		
		/// <summary>
		/// Base fields are filled first; if no isTeam child is present the flag keeps its current
		/// value.
		/// </summary>
		public object load (MSUserInfo loadObj, XmlNode root) {
        base.load (loadObj, root);
        XmlNodeList nl = root.ChildNodes;
        for (int i = 0; i < nl.Count; i++) {
          XmlNode n = nl.Item (i);
          if (n.Name.Equals ("isTeam")) {
            loadObj.m_isTeam = getNodeBool (n);
          }
        }
	      return loadObj;
		}
		
		public bool IsTeam {
			get {
				return m_isTeam;
			}
			set {
				m_isTeam = value;
			}
		}
		
		/// <summary>
		/// For example, a base id "42" becomes "42::team" or "42::systemuser".
		/// </summary>
		public override string getId() {
			if (m_isTeam) {
				return base.getId() + "::team";
			} else {
                return base.getId() + "::systemuser";
            }
		}
	}
}

/*
 * Holds a user with a security code id and description on top of UserInfo, saved in XML. Static
 * lookups scan an ArrayList whose elements must all be SLUserInfo, or the cast throws. Each lookup
 * trims the search text and returns a value from the first user whose fields match, comparing
 * ordinally and ignoring case. If no user matches, it returns the "NULL_VALUE" marker, or -1 for
 * the index lookup. Two query constants read user rows for two SQL dialects.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;
using log4net;

namespace com.peltatec.inaport.config {

	public class SLUserInfo : UserInfo {
    static ILog dlog = LogManager.GetLogger ("debug."+ typeof (SLUserInfo).FullName);
    /// <summary>
    /// The SQL89 form inner-joins users to their security rows. The SQL92 form starts from SECCODE
    /// with outer joins, so codes with no user still come back with null user columns. It drops
    /// code type 'D' and security type 'P' but keeps rows whose type is null.
    /// </summary>
    public const string SQLSELECT_SQL89 = "SELECT USERNAME, DEFAULTSECCODEID, USERCODE, USERSECURITY.USERID FROM USERINFO, USERSECURITY where userinfo.userid = usersecurity.userid ORDER BY USERNAME";
    public const string SQLSELECT_SQL92 = "SELECT USERNAME, SECCODEID, USERCODE, USERINFO.USERID, SECCODEDESC " +
      "FROM SECCODE LEFT OUTER JOIN USERSECURITY ON DEFAULTSECCODEID = SECCODEID LEFT OUTER JOIN USERINFO ON USERINFO.USERID = USERSECURITY.USERID " +
      "where (seccode.seccodetype <> 'D') and ((usersecurity.type is null) or (usersecurity.type <> 'P')) ORDER BY USERCODE";
		/// <summary>
		/// Both fields stay null until set or loaded.
		/// </summary>
		private String secCodeId;
    private String m_secCodeDesc;
    
		public SLUserInfo() {
		}

		public override XmlElement save(XmlDocument doc,
		                     String objName) {
		  XmlElement e = base.save(doc, objName);

      addNode (doc, e, "secCodeId", secCodeId);
      addNode (doc, e, "secCodeDesc", m_secCodeDesc);
    
      return e;
    }

    public override object load(XmlNode root) {
      return load (this, root);
    }

    /// <summary>
    /// Base fields load first; each child fills the field its name matches, and absent children
    /// leave fields unchanged.
    /// </summary>
    public object load(SLUserInfo loadObj,
                       XmlNode root) {
      base.load(loadObj, root);

      XmlNodeList nl = root.ChildNodes;
      for (int i=0; i<nl.Count; i++) {
        XmlNode n = nl.Item(i);
        if        (n.Name.Equals ("secCodeId")) {
          loadObj.secCodeId = getNodeStr (n);
        } else if (n.Name.Equals ("secCodeDesc")) {
          loadObj.m_secCodeDesc = getNodeStr (n);
        }
      }
      return loadObj;
    }

		public String getSecCodeId() {
			return this.secCodeId;
		}
		
		public void setSecCodeId (String val) {
			this.secCodeId = val;
		}

    public String getSecCodeDesc() {
      return m_secCodeDesc;
    }

    public void setSecCodeDesc (String val) {
      this.m_secCodeDesc = val;
    }

    /// <summary>
    /// The id is compared exactly, with case; the other fields ignore case. Evaluation stops at the
    /// first match, so a null field throws only when every earlier check has failed.
    /// </summary>
    public override bool Matches (String lookFor) {
      if (dlog.IsDebugEnabled) {
        dlog.Debug ("SLUserInfo.Matches:  lookFor: " + lookFor + "  SecCodeDesc: "+getSecCodeDesc());
      }
      return   getId().Equals (lookFor)
              ||getLogin().Equals (lookFor, StringComparison.OrdinalIgnoreCase)
              ||getFullName().Equals (lookFor, StringComparison.OrdinalIgnoreCase)
              ||getSecCodeDesc().Equals (lookFor, StringComparison.OrdinalIgnoreCase)
              ||getSecCodeId().Equals (lookFor, StringComparison.OrdinalIgnoreCase)
              ||getUserInfoID().Equals (lookFor, StringComparison.OrdinalIgnoreCase);
    }
    
    /// <summary>
    /// Only the security code id is compared, and the index of the first match is returned. A null
    /// owner gives -1 before any trimming.
    /// </summary>
    public static int findOwnerIndexOf (String ownerId, ArrayList userList) {
      if (ownerId == null) {
        return -1;
      }
      ownerId = ownerId.Trim();
      dlog.Debug (ownerId);
      for (int i=0; i<userList.Count; i++) {
        SLUserInfo user = (SLUserInfo) userList[i];
        if (dlog.IsDebugEnabled) {
          dlog.Debug (user.getSecCodeId());
        }
        if (user.getSecCodeId().Equals (ownerId, StringComparison.OrdinalIgnoreCase)) {
          return i;
        }
      }

      return -1;
    }
    
		/// <summary>
		/// lookFor must be non-null because it is trimmed. The list values are not trimmed. For
		/// example, " Admin " matches a login "admin" and returns that user's security code id.
		/// </summary>
		public static String findSecCode (String lookFor, ArrayList userList) {
      lookFor = lookFor.Trim();
			for (int i=0; i<userList.Count; i++) {
				SLUserInfo user = (SLUserInfo)userList[i];
				if   (user.getFullName().Equals (lookFor, StringComparison.OrdinalIgnoreCase)
            || user.getLogin().Equals (lookFor, StringComparison.OrdinalIgnoreCase)
            || user.getId().Equals (lookFor, StringComparison.OrdinalIgnoreCase)
            || user.getSecCodeDesc().Equals (lookFor, StringComparison.OrdinalIgnoreCase)
            || user.getSecCodeId().Equals (lookFor, StringComparison.OrdinalIgnoreCase)
            || user.getUserInfoID().Equals (lookFor, StringComparison.OrdinalIgnoreCase)
            ) {
				  return user.getSecCodeId();
				}
			}
			return "NULL_VALUE";
		}
		
    /// <summary>
    /// Only the id-like fields are compared here, not login or names, and the full name of the
    /// first match is returned.
    /// </summary>
    public static String findUserName(String userId, ArrayList userList) {
      userId = userId.Trim();
      for (int i = 0; i < userList.Count; i++) {
        SLUserInfo user = (SLUserInfo)userList[i];
        if (   user.getId().Equals (userId, StringComparison.OrdinalIgnoreCase)
            || user.getSecCodeId().Equals (userId, StringComparison.OrdinalIgnoreCase)
            || user.getUserInfoID().Equals (userId, StringComparison.OrdinalIgnoreCase)
            ) {
          return user.getFullName();
        }
      }
      return "NULL_VALUE";
    }

		/// <summary>
		/// This lookup checks the same six fields as findSecCode, and a hit on any of them returns
		/// the user's id.
		/// </summary>
		public static String findUserId (String lookFor, ArrayList userList) {
      dlog.Debug ("SLUserInfo.findUserId: "+lookFor+":");
      lookFor = lookFor.Trim();
			for (int i=0; i<userList.Count; i++) {
				SLUserInfo user = (SLUserInfo) userList[i];
				if      (   user.getFullName().Equals (lookFor, StringComparison.OrdinalIgnoreCase)
                  || user.getLogin().Equals (lookFor, StringComparison.OrdinalIgnoreCase)
                  || user.getSecCodeDesc().Equals (lookFor, StringComparison.OrdinalIgnoreCase)
                  || user.getId().Equals (lookFor, StringComparison.OrdinalIgnoreCase)
                  || user.getSecCodeId().Equals (lookFor, StringComparison.OrdinalIgnoreCase)
                  || user.getUserInfoID().Equals (lookFor, StringComparison.OrdinalIgnoreCase)
                  ) {
          dlog.Debug ("SLUserInfo.findUserId returns:"+user.getId());
          return user.getId();
				}
			}
      dlog.Debug ("SLUserInfo.findUserId returns: NULL");
			return "NULL_VALUE";
		}

    /// <summary>
    /// A login that is literally "null", in any case, prints as empty. So login "NULL" with full
    /// name "Ann Lee" gives " (Ann Lee)".
    /// </summary>
    public override String ToString() {
      StringBuilder b = new StringBuilder();
      String login    = getLogin();
      if (login.Equals("null", StringComparison.OrdinalIgnoreCase)) {
        login = "";
      }
      b.Append(login);
      b.Append(" (");
      b.Append(getFullName());
      b.Append(")");
      return b.ToString();
    }
  }
}

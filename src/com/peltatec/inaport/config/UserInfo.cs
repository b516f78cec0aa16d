/*
 * Represents one user by login, id and full name, with text forms for display, case-insensitive
 * matching, and static lookups over an ArrayList of these objects. Only login, id and full name go
 * through save and load; the GUID-based m_UserInfoID and the attached object are not written, so a
 * loaded instance carries a newly generated id.
 */
using System;
using System.Text;
using System.Collections;
using System.Xml;
using log4net;
using com.peltatec.utils.config;

namespace com.peltatec.inaport.config
{
	/// <summary>
	///		This class defines basic User information needed for running surveys
	/// </summary>
	public class UserInfo : ConfigBase
	{
		private string login;	//  the login user name - used if the repository hits the db (ie: db audit)
		private string id;		//  some person readable user identifier
		private string fullName;  // the users full name
		private string m_UserInfoID;
		/// <summary>
		/// Any object the caller attaches; it is neither saved nor loaded.
		/// </summary>
		private object m_userObj;

		public const string DEFAULT_MAP = "DEFAULT_MAP";

		/// <summary>
		/// Each new instance, including one about to be filled by load, gets a fresh GUID string as
		/// its UserInfoID.
		/// </summary>
		public UserInfo(): base()
		{
			m_UserInfoID = Guid.NewGuid().ToString() ;
		}

		/// <summary>
		/// Produces "fullName  (login:  id)", e.g. full name A, login a1 and id 7 give "A  (a1:
		/// 7)"; a null part is appended as nothing.
		/// </summary>
		public override string ToString() 
		{
			StringBuilder str = new StringBuilder();
			
			str.Append(getFullName());
			str.Append("  (");
			str.Append(getLogin());
			str.Append(":  ");
			str.Append(getId());
			str.Append(")");
			
			return (str.ToString());
		}
		
		/// <summary>
		/// Puts the id first: "id  (fullName:  login)", e.g. "7  (A:  a1)".
		/// </summary>
		public string ToStringByID() 
		{
			StringBuilder str = new StringBuilder();
			
			str.Append(getId());
			str.Append("  (");
			str.Append(getFullName());
			str.Append(":  ");
			str.Append(getLogin());
			str.Append(")");
			
			return (str.ToString());
		}
		
                /// <summary>
                /// Produces the same "id  (fullName:  login)" text as ToStringByID.
                /// </summary>
                public string ToStringByLogin() 
		{
			StringBuilder str = new StringBuilder();
			
			str.Append(getId());
			str.Append("  (");
			str.Append(getFullName());
			str.Append(":  ");
			str.Append(getLogin());
			str.Append(")");
			
			return (str.ToString());
		}
                private static readonly ILog dlog = LogManager.GetLogger("debug." + typeof(UserInfo).FullName);

                public override XmlElement save(XmlDocument doc, string objName)
                {
                    XmlElement root = base.save(doc, objName);
                    addNode(doc, root, "login", login);
                    addNode(doc, root, "id", id);
                    addNode(doc, root, "fullName", fullName);

                    return root;
                }

		public override object load(XmlNode root)
		{
			return (load(this, root));
		}
		
		/// <summary>
		/// Values read here are assigned directly, so they are not trimmed, and an empty login is
		/// not turned into NULL_VALUE the way the setters do.
		/// </summary>
		public object load(UserInfo loadObj, XmlNode root)
		{
			base.load(loadObj, root);
			XmlNodeList children = root.ChildNodes;
			for( int idx = 0; idx < children.Count; idx++ )
			{
		    	XmlNode node = children.Item(idx);
		    	if( node.Name.Equals("login") )
				    loadObj.login = getNodeStr(node);
		    	if( node.Name.Equals("id") )
				    loadObj.id = getNodeStr(node);
		    	if( node.Name.Equals("fullName") )
				    loadObj.fullName = getNodeStr(node);
			}
			return (loadObj);
		}
		
		public string getUserInfoID()
		{
			return m_UserInfoID;
		}
		
		public void setUserInfoID(string userInfoID)
		{
			m_UserInfoID = userInfoID ;
		}
		
		public string getLogin()
		{
			return (login);
		}
		
		/// <summary>
		/// Null or empty becomes the literal NULL_VALUE; anything else is trimmed, so "  a1 " is
		/// stored as "a1" and a string of spaces as "".
		/// </summary>
		public void setLogin(string login)
		{
			if(String.IsNullOrEmpty(login))
			{
				this.login = "NULL_VALUE";
			} 
			else 
			{
				this.login = login.Trim();
			}
		}
		
		public virtual string getId()
		{
			return (id);
		}
		
		/// <summary>
		/// Trims the argument, so id must not be null.
		/// </summary>
		public void setId(string id)
		{
			this.id = id.Trim();
		}
		
		public string getFullName()
		{
			return (fullName);
		}

		public void setFullName(string fullName)
		{
			this.fullName = fullName.Trim();
		}

		public object getUserObj()
		{
			return (m_userObj);
		}

		public void setUserObj(object m_userObj)
		{
			this.m_userObj = m_userObj ;
		}

		/// <summary>
		/// Compares lookFor with id, then login, then full name, ordinal and case-insensitive,
		/// stopping at the first hit; Equals is called on this object's values, so each must be
		/// set.
		/// </summary>
		public virtual bool Matches(string lookFor)
		{
			if( dlog.IsDebugEnabled )
				dlog.Debug("UserInfo.Matches:  lookFor: " + lookFor);

			return (getId().Equals(lookFor, StringComparison.OrdinalIgnoreCase)
						|| getLogin().Equals(lookFor, StringComparison.OrdinalIgnoreCase)
						|| getFullName().Equals(lookFor, StringComparison.OrdinalIgnoreCase));
		}
		
		/// <summary>
		/// True when logins match ignoring case, or when this user's full name is non-empty and
		/// matches lookFor's; the empty check stops two users with empty names from matching on
		/// that alone.
		/// </summary>
		public virtual bool MatchLoginName(UserInfo lookFor)
		{
			if( dlog.IsDebugEnabled )
				dlog.Debug("UserInfo.Matches:  lookFor: " + lookFor);

			return (getLogin().Equals(lookFor.getLogin(),  StringComparison.OrdinalIgnoreCase)  
						|| ( !String.IsNullOrEmpty(getFullName()) && getFullName().Equals(lookFor.getFullName(),  StringComparison.OrdinalIgnoreCase ))); 
		}
		
		/// <summary>
		/// Returns the id of the first list entry whose trimmed id, untrimmed full name or trimmed
		/// login equals the trimmed userName ignoring case, or null when none does; every entry
		/// must be a UserInfo.
		/// </summary>
		public static string findUserId(string userName, ArrayList userList)
		{
			userName = userName.Trim();
			for(int idx = 0; idx < userList.Count; idx++ )
			{
				UserInfo userInfo = (UserInfo)userList[idx];
				if( userInfo.getId().Trim().Equals(userName, StringComparison.OrdinalIgnoreCase) 
 						|| userInfo.getFullName().Equals(userName, StringComparison.OrdinalIgnoreCase)
 							|| userInfo.getLogin().Trim().Equals(userName, StringComparison.OrdinalIgnoreCase) )
				{
					return (userInfo.getId());
				}
			}
			return (null);
		}

		/// <summary>
		/// Null userId gives -1; otherwise the trimmed value is compared only with each entry's
		/// stored id, case-insensitively, and the first matching index is returned.
		/// </summary>
		public static int findIndexOf(string userId, ArrayList userList)
		{
			if( userId == null )
				return -1;

			userId = userId.Trim();
			for( int idx = 0; idx < userList.Count; idx++ )
			{
				UserInfo userInfo = (UserInfo)userList[idx];
				if( userInfo.getId().Equals(userId, StringComparison.OrdinalIgnoreCase) )
					return (idx);
			}
			return (-1);
		}
		
		/// <summary>
		/// Uses findIndexOf, so the same id-only match applies and null means no entry.
		/// </summary>
		public static UserInfo getUser(string userId, ArrayList userList)
		{
			int idx = findIndexOf(userId, userList);
			if( idx == -1 )
				return (null);
			return ((UserInfo)userList[idx]);
		}
	}
}

using System;
using System.Collections;

namespace com.peltatec.inaport.config
{
	/// <summary>
	/// A Sage CRM user; its id is the numeric user id, kept as text.
	/// </summary>
	public class AccPacUserInfo : UserInfo
	{
		public AccPacUserInfo() : base()
		{
		}

		/// <summary>
		/// The login of the user whose id is userId, or null when no user in the list has it.
		/// </summary>
		public static string findUserName(int userId, ArrayList userList)
		{
			UserInfo user = getUser(userId.ToString(), userList);
			if (user == null)
				return (null);
			return (user.getLogin());
		}
	}
}

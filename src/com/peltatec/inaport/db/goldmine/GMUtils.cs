using System;

using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.connectors;

namespace com.peltatec.inaport.db.goldmine
{
	/// <summary>
	/// Formats of the values GoldMine keeps as text: dates yyyyMMdd, times HH:mm, user names
	/// upper case in 8 characters.
	/// </summary>
	public class GMUtils
	{
		public static string FormatGMDate(DateTime d)
		{
			return d.ToString("yyyyMMdd");
		}

		public static string FormatGMTime(DateTime d)
		{
			return d.ToString("HH:mm");
		}

		/// <summary>
		/// True when the record has the field and it holds a true value (true, T, Y, Yes or 1).
		/// </summary>
		public static bool chkTrue(ITRecord rec, string fldName)
		{
			ITField fld = rec.getField(fldName);
			if (fld == null || fld.isNull())
				return false;
			if (fld.getVal() is bool)
				return (bool)fld.getVal();
			string val = fld.getValAsStr().Trim().ToUpper();
			return val.Equals("TRUE") || val.Equals("T") || val.Equals("Y") || val.Equals("YES") || val.Equals("1");
		}

		/// <summary>
		/// A stored status with its second character, the notes flag, set to 1: "X" or "X0" becomes
		/// "X1", a missing first character is a blank.
		/// </summary>
		public static string setNotesFlag(string stored)
		{
			stored = stored ?? "";
			return (stored.Length > 0 ? stored.Substring(0, 1) : " ") + "1" + (stored.Length > 2 ? stored.Substring(2) : "");
		}

		public static string makeUserName(string loginName)
		{
			string user = (loginName == null ? "" : loginName.Trim().ToUpper());
			if (user.Length > 8)
				user = user.Substring(0, 8);
			return user.PadRight(8);
		}

		/// <summary>
		/// The user and date stamp of a new contact-support row: the user name, then today's date.
		/// </summary>
		public static string makeUserDateField(ConnectorGM con)
		{
			return makeUserName(con.getBDELoginName()) + FormatGMDate(DateTime.Now);
		}
	}
}

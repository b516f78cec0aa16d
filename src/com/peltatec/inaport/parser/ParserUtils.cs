using System;
using System.IO;

namespace com.peltatec.inaport.parser
{
	/// <summary>
	/// Names a profile gives with placeholders: log file names and e-mail subjects.
	/// </summary>
	public class ParserUtils
	{
		/// <summary>
		/// Replaces #P by the profile's file name without folder and extension, #D by today's date
		/// (yyyyMMdd) and #T by the time (HHmmss): "Profile #P  #D.log" for C:\ip\Daily.ipp gives
		/// "Profile Daily  20240131.log".
		/// </summary>
		public static string parseFileNameExpr(string expr, string profileFile)
		{
			DateTime now = DateTime.Now;
			return expr.Replace("#P", Path.GetFileNameWithoutExtension(profileFile ?? ""))
				.Replace("#D", now.ToString("yyyyMMdd"))
				.Replace("#T", now.ToString("HHmmss"));
		}
	}
}

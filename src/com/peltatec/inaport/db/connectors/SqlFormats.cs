/*
 * Holds shared format settings and pattern strings for turning dates, times and numbers into SQL
 * text, so callers can choose between invariant and current-culture formatting.
 */
using System;
using System.Globalization;

namespace com.peltatec.inaport.db.connectors
{
	/// <summary>
	/// Summary description for SqlFormats.
	/// </summary>
	public class SqlFormats
	{
		public static DateTimeFormatInfo	InvariantDTFmtInfo	= CultureInfo.InvariantCulture.DateTimeFormat;
		public static NumberFormatInfo		InvariantNumFmtInfo	= CultureInfo.InvariantCulture.NumberFormat;

		/// <summary>
		/// Captured once when the type is first used, so later changes to the thread's culture are
		/// not reflected here.
		/// </summary>
		public static DateTimeFormatInfo	CurrentDTFmtInfo	= CultureInfo.CurrentCulture.DateTimeFormat;
		public static NumberFormatInfo		CurrentNumFmtInfo	= CultureInfo.CurrentCulture.NumberFormat;

		public const String		SQL_DT_FMT			= "yyyyMMdd HH:mm:ss";
		public const String		SQL_DTIME_FMT		= "HH:mm:ss";
		/// <summary>
		/// The K specifier appends the time zone offset, such as +02:00, or Z for UTC values.
		/// </summary>
		public const String		SQL_DTOFFSET_FMT	= "yyyyMMdd HH:mm:ss K";

		public SqlFormats()
		{}
	}
}

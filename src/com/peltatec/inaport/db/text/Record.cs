/*
 * Holds the delimiter codes and lookup tables for text records. Each kind of delimiter has two
 * tables with the same codes. One gives the label that is shown, and the other gives the
 * characters that are written, e.g. FD_TAB pairs with "Tab" and "\t".
 */
namespace com.peltatec.inaport.db.text
{
	public abstract class Record
	{
		/// <summary>
		/// Shown labels; TD_USENONE is labelled "None".
		/// </summary>
		public static readonly com.peltatec.utils.IntToStr[] textDelims = new com.peltatec.utils.IntToStr[] { 
			new com.peltatec.utils.IntToStr(TD_SINGLEQ, "'"),
			new com.peltatec.utils.IntToStr(TD_DOUBLEQ, "\""), 
			new com.peltatec.utils.IntToStr(TD_USENONE, "None")};

		/// <summary>
		/// Written text; TD_USENONE maps to an empty string, so nothing is written around values.
		/// </summary>
		public static readonly com.peltatec.utils.IntToStr[] textDelimStr = new com.peltatec.utils.IntToStr[] { 
			new com.peltatec.utils.IntToStr(TD_SINGLEQ, "'"),
			new com.peltatec.utils.IntToStr(TD_DOUBLEQ, "\""), 
			new com.peltatec.utils.IntToStr(TD_USENONE, "")};

		public static readonly com.peltatec.utils.IntToStr[] fieldDelims = new com.peltatec.utils.IntToStr[]	{ 
			new com.peltatec.utils.IntToStr(FD_COMMA, ","),
			new com.peltatec.utils.IntToStr(FD_SEMICOLON, ";"),
			new com.peltatec.utils.IntToStr(FD_TAB, "Tab"),
			new com.peltatec.utils.IntToStr(FD_OR, "|"),
			new com.peltatec.utils.IntToStr(FD_TILDE, "~"),
			new com.peltatec.utils.IntToStr(FD_PLUS, "+")} ;

		/// <summary>
		/// Same codes as fieldDelims, but tab is the character itself rather than its label.
		/// </summary>
		public static readonly com.peltatec.utils.IntToStr[] fieldDelimStr = new com.peltatec.utils.IntToStr[]	{ 
			new com.peltatec.utils.IntToStr(FD_COMMA, ","),
			new com.peltatec.utils.IntToStr(FD_SEMICOLON, ";"),
			new com.peltatec.utils.IntToStr(FD_TAB, "\t"),
			new com.peltatec.utils.IntToStr(FD_OR, "|"),
			new com.peltatec.utils.IntToStr(FD_TILDE, "~"),
			new com.peltatec.utils.IntToStr(FD_PLUS, "+")} ;

		public static readonly com.peltatec.utils.IntToStr[] recordDelims = new com.peltatec.utils.IntToStr[]{ 
			new com.peltatec.utils.IntToStr(RD_EOL, "EOL or LF"),
			new com.peltatec.utils.IntToStr(RD_SEMICOLON, ";"),
			new com.peltatec.utils.IntToStr(RD_CRLF, "CR LF"),
			new com.peltatec.utils.IntToStr(RD_CR, "CR")};

		/// <summary>
		/// Written record endings; RD_CRLF gives the two characters "\r\n".
		/// </summary>
		public static readonly com.peltatec.utils.IntToStr[] recordDelimStr = new com.peltatec.utils.IntToStr[]{ 
			new com.peltatec.utils.IntToStr(RD_EOL, "\n"),
			new com.peltatec.utils.IntToStr(RD_SEMICOLON, ";"),
			new com.peltatec.utils.IntToStr(RD_CRLF, "\r\n"),
			new com.peltatec.utils.IntToStr(RD_CR, "\r")};


		public const int TD_SINGLEQ = 39;
		public const int TD_DOUBLEQ = 34;
		public const int TD_USENONE = -1;
		public const int FD_PLUS = 43;
		public const int FD_COMMA = 44;
		public const int FD_SEMICOLON = 59;			
		public const int FD_TAB = 9; //tabulator
		public const int FD_OR = 124;	//|
		public const int FD_TILDE = 126;		//~
		/// <summary>
		/// RD_SEMICOLON shares its value with FD_SEMICOLON; they are looked up in different tables,
		/// so they do not clash.
		/// </summary>
		public const int RD_SEMICOLON = 59;
		public const int RD_EOL = 10;
		public const int RD_CRLF = 1;
		public const int RD_CR = 13;
		
		/// <summary>
		/// Only the static tables and constants are used; the protected constructor permits
		/// subclasses only.
		/// </summary>
		protected Record()
		{
		}
	}
}

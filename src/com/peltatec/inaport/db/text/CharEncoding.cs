/*
 * Defines a fixed set of character encodings. Each one pairs a number used across the program with
 * a character width, a short name, a Windows code page and a description. Lookups by number scan
 * validEncodings in order, and NetLookaheadReader passes getCodePage to System.Text.Encoding to
 * decode files.
 */
namespace com.peltatec.inaport.db.text
{
	/// <summary>
	/// Summary description for CharEncoding.
	/// </summary>
	public class CharEncoding
	{
		/// <summary>
		/// These are the numbers that findIndex compares with m_codeNo; each one is the first
		/// constructor argument of one instance below.
		/// </summary>
		public const int ENC_8859_1 = 1;
		public const int ENC_ASCII = 2;
		public const int ENC_CP1250 = 3;
		public const int ENC_CP1251 = 4;
		public const int ENC_CP1252 = 5;
		public const int ENC_CP1253 = 6;
		public const int ENC_CP1254 = 7;
		public const int ENC_CP1255 = 8;
		public const int ENC_CP1256 = 9;
		public const int ENC_CP1257 = 10;
		public const int ENC_CP1258 = 11;
		public const int ENC_UTF16BE = 12;
		public const int ENC_UTF16 = 13;
		public const int ENC_CP932 = 14;  // Japanese
		public const int ENC_CP936 = 15; // Simplified Chinese
		public const int ENC_CP949 = 16;  // Korean
		public const int ENC_UTF7 = 17;
		public const int ENC_UTF8 = 18;
		public const int ENC_UTF32 = 19;
		public const int ENC_UTF32BE = 20;
		public const int ENC_CP950 = 21; // traditional chinese = 950
		
		

		/// <summary>
		/// The arguments are, in order: number, character width, name, code page and description;
		/// the width is stored as given and returned by getCharWidth.
		/// </summary>
		public static readonly CharEncoding CE_88591_1 = new CharEncoding(ENC_8859_1, 1, "8859_1", 1252, "ISO 8859-1, Latin alphabet No. 1");
		public static readonly CharEncoding CE_ASCII = new CharEncoding(ENC_ASCII, 1, "ASCII", 1252,
			"American Standard Code for Information Interchange");
		public static readonly CharEncoding CE_CP932 = new CharEncoding(ENC_CP932, 2, "shift-jis",932, "Japanese (Shift-JIS)");
		public static readonly CharEncoding CE_CP936 = new CharEncoding(ENC_CP936, 2, "gb2312 ", 936, "Chinese Simplified (GB2312)");
		public static readonly CharEncoding CE_CP950 = new CharEncoding(ENC_CP950, 2, "gb2312 ", 950, "Chinese Traditional (Big5)");
		public static readonly CharEncoding CE_CP949 = new CharEncoding(ENC_CP949, 2, "ks_c_5601-1987",949,
			"Korean (Unified Hangeul Code ks_c_5601-1987)");
		public static readonly CharEncoding CE_CP1250 = new CharEncoding(ENC_CP1250, 1, "Cp1250", 1250,"Windows Eastern European");
		public static readonly CharEncoding CE_CP1251 = new CharEncoding(ENC_CP1251, 1, "Cp1251", 1251,"Windows Cyrillic");
		public static readonly CharEncoding CE_CP1252 = new CharEncoding(ENC_CP1252, 1, "Cp1252", 1252,"Windows Latin-1");
		public static readonly CharEncoding CE_CP1253 = new CharEncoding(ENC_CP1253, 1, "Cp1253", 1253,"Windows Greek");
		public static readonly CharEncoding CE_CP1254 = new CharEncoding(ENC_CP1254, 1, "Cp1254", 1254,"Windows Turkish");
		public static readonly CharEncoding CE_CP1255 = new CharEncoding(ENC_CP1255, 1, "Cp1255", 1255,"Windows Hebrew");
		public static readonly CharEncoding CE_CP1256 = new CharEncoding(ENC_CP1256, 1, "Cp1256", 1256,"Windows Arabic");
		public static readonly CharEncoding CE_CP1257 = new CharEncoding(ENC_CP1257, 1, "Cp1257", 1257,"Windows Baltic");
		public static readonly CharEncoding CE_CP1258 = new CharEncoding(ENC_CP1258, 1, "Cp1258", 1258,"Windows Vietnamese");
			
		public static readonly CharEncoding CE_UTF16BE = new CharEncoding(ENC_UTF16BE, 2, "UTF-16BE", 1201, "Unicode UTF-16 Big Endian");
		public static readonly CharEncoding CE_UTF16 = new CharEncoding(ENC_UTF16, 2, "UTF-16", 1200, "Unicode UTF-16 normal");
		public static readonly CharEncoding CE_UTF8 = new CharEncoding(ENC_UTF8, 2, "UTF-8", 65001, "Unicode UTF-8");
		public static readonly CharEncoding CE_UTF7 = new CharEncoding(ENC_UTF7, 2, "UTF-7", 65000, "Unicode UTF-7");
		public static readonly CharEncoding CE_UTF32 = new CharEncoding(ENC_UTF32, 2, "UTF-32", 12000, "Unicode UTF-32 normal");
		public static readonly CharEncoding CE_UTF32BE = new CharEncoding(ENC_UTF32BE, 4, "UTF-32BE", 12001, "Unicode UTF-32 Big Endian");
				
		/// <summary>
		/// Only encodings in this array can be found by number, and their order decides the index
		/// findIndex returns; for example, ENC_UTF8 (18) sits at index 0.
		/// </summary>
		public static CharEncoding[] validEncodings = {CE_UTF8, CE_UTF7, CE_UTF16, CE_UTF16BE, CE_UTF32, CE_UTF32BE, CE_88591_1,
		CE_ASCII, CE_CP932, CE_CP936, CE_CP949, CE_CP950, CE_CP1250, CE_CP1251, CE_CP1252, CE_CP1253, CE_CP1254,
		CE_CP1255, CE_CP1256, CE_CP1257}; // Update CharEncodingTable
		/// <summary>
		/// This is the identity findIndex matches on, not the code page.
		/// </summary>
		private int m_codeNo;
		private string m_name;
		private string m_desc;
		private int m_charWidth;
		/// <summary>
		/// The Windows code page number that NetLookaheadReader.reset hands to
		/// Encoding.GetEncoding.
		/// </summary>
		private int m_codePage;
		
		/// <summary>
		/// Stores the values without checking them, so two instances could share a number; in that
		/// case findIndex returns whichever comes first in validEncodings.
		/// </summary>
		public CharEncoding(int codeNo, int charWidth, string name, int codePage, string desc)
		{
			m_codeNo = codeNo;
			m_codePage = codePage;
			m_name = name;
			m_charWidth = charWidth;
			m_desc = desc;
		}

		/// <summary>
		/// Joins the name and description, for example "Cp1250 - Windows Eastern European".
		/// </summary>
		public override string ToString() 
		{
			return m_name + " - " + m_desc;
		}
		
		/// <summary>
		/// Depends on findIndex: a number that is not in validEncodings gives -1, and indexing the
		/// array with -1 throws IndexOutOfRangeException.
		/// </summary>
		public static CharEncoding getEncodingFor(int enc) 
		{
			return validEncodings[findIndex(enc)];
		}
		public int getCodePage() 
		{
			return m_codePage;
		}

		/// <summary>
		/// Compares the number with each entry's m_codeNo in array order and returns the first
		/// matching index, or -1 when none match; for example, findIndex(ENC_ASCII) returns 7.
		/// </summary>
		public static int  findIndex(int enc) 
		{
			for (int x = 0; x < validEncodings.Length; x++) 
			{
				if (enc == validEncodings[x].m_codeNo) 
				{
					return x;
				}
			}
			return -1;
		}

		public int getCodeNo()
		{
			return m_codeNo;
		}

		public string getName()
		{
			return m_name;
		}

		public int getCharWidth()
		{
			return m_charWidth;
		}
	}
}

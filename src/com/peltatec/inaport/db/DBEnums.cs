/*
 * Turns type descriptions from several sources into the shared DataType enum: type-name strings,
 * OleDb and Odbc enum codes, vendor type names, field-type strings and XmlTypeCode values. It also
 * holds the integer codes and IntToStr label tables for table operations, error actions and source
 * kinds. Name lookups go through IntToStr.findInt over MapStringToDataType, while the OleDb and
 * Odbc lookups scan int[][] pair tables top to bottom and return the first row whose first element
 * matches. The vendor converters trim and uppercase the name before a switch. Every converter
 * throws MVException with MVErrors.ADO_UNKNOWN_DATATYPE on no match, except XmlCodeToDataType,
 * which falls back to VARWCHAR.
 */
using System;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Security.Cryptography;
using com.peltatec.utils;
using com.peltatec.inaport.exceptions;
using Npgsql;
using System.Xml.Schema;

namespace com.peltatec.inaport.db
{
  /// <summary>
  /// Holds the converters, the nested DataType, DBParams and result enums, and the static tables.
  /// Callers outside therefore write DBEnums.DataType and DBEnums.TABLEOPS. The tables are built
  /// once at type initialisation and shared by every caller.
  /// </summary>
  public class DBEnums
  {
		/// <summary>
		/// Lowercases the name first because every key in MapStringToDataType is lowercase, so
		/// "System.Int32" and "INT" both resolve to INT32 (25). A null name fails at ToLower with a
		/// NullReferenceException before any lookup is made.
		/// </summary>
		public static DBEnums.DataType StringToDataType(String name)
		{
			// A result of -1 is treated as no match, and the exception then carries the caller's
			// original name, not the lowercased one. No row maps to UNKNOWN (-1), so that value
			// cannot be confused with a real hit.
			int type = IntToStr.findInt(name.ToLower(), DBEnums.MapStringToDataType);
			if (type != -1)
				return (DataType)type;
			else
				throw new MVException(MVErrors.ADO_UNKNOWN_DATATYPE, new object[] { name });
		}

		/// <summary>
		/// Scans the pair table top to bottom, where column 0 is the OleDbType code and column 1
		/// the DataType number, and returns the first hit. For example, OleDbType.Numeric matches
		/// the row that yields DECIMAL (33), the same result as OleDbType.Decimal.
		/// </summary>
		public static DBEnums.DataType OleDbToDataType(int oledbType)
		{
			for (int i = 0; i < DBEnums.MapOleDbToDataType.Length; i++)
				if (MapOleDbToDataType[i][0] == oledbType)
					return (DataType)MapOleDbToDataType[i][1];
			// Casts the int back to OleDbType so the message shows the enum member name. An int
			// with no named member prints as its digits.
			throw new MVException(MVErrors.ADO_UNKNOWN_DATATYPE, new object[] { "OleDb type: " +
										((OleDbType)oledbType).ToString()
								});
		}

		/// <summary>
		/// Works the same way as OleDbToDataType but over MapOdbcToDataType, whose raw-integer rows
		/// are compared as plain ints. Because the first matching row wins, putting a new row above
		/// an existing one with the same code changes the result.
		/// </summary>
		public static DBEnums.DataType ODBCToDataType(int odbcType)
		{
			for (int i = 0; i < DBEnums.MapOdbcToDataType.Length; i++)
				if (MapOdbcToDataType[i][0] == odbcType)
					return (DataType)MapOdbcToDataType[i][1];

			// The name comes from casting back to OdbcType, so the raw codes in the table that
			// have no OdbcType member print as bare numbers.
			throw new MVException(MVErrors.ADO_UNKNOWN_DATATYPE, new object[] { "OdbcDb type: " +
							((OdbcType)odbcType).ToString() });
		}		

		/// <summary>
		/// length is read only for FLOAT and INTEGER, and every other name decides the result by
		/// itself. A null name is rejected up front so it reaches the caller as MVException rather
		/// than a NullReferenceException.
		/// </summary>
		public static DBEnums.DataType IngresToDataType(String typeName, int length)
		{
			if (typeName == null)
				throw new MVException(MVErrors.ADO_UNKNOWN_DATATYPE, new object[] { "Ingres type: NULL" });
			// TrimEnd with an empty array strips trailing white space, and ToUpperInvariant makes
			// the match culture-independent. For example, "varchar  " becomes "VARCHAR" and
			// matches the VARCHAR case.
			typeName = typeName.TrimEnd(System.Array.Empty<char>()).ToUpperInvariant();
			switch (typeName)
			{
				case "BYTE":
					return DataType.TINYINT;
				case "BYTE VARYING":
					return DataType.VARBINARY;
				case "C":
				case "CHAR":
				case "CHARACTER":
					return DataType.CHAR;
				case "DATE":
				case "INGRESDATE":
				case "ANSIDATE":
				case "TIMESTAMP WITHOUT TIME ZONE":
				case "TIMESTAMP WITH TIME ZONE":
				case "TIMESTAMP WITH LOCAL TIME ZONE":
				case "TIME WITHOUT TIME ZONE":
				case "TIME WITH TIME ZONE":
				case "TIME WITH LOCAL TIME ZONE":
					// Every date and time name here collapses to DATETIME, including the time-only
					// names. PostgreSQLToDataType maps those same time names to TIME instead.
					return DataType.DATETIME;
				case "DECIMAL":
					return DataType.DECIMAL;
				case "FLOAT":
					{
						// Only a length of exactly 4 gives SINGLE. A length of 8, 0 or any other
						// value gives DOUBLE.
						if (length == 4)
							return DataType.SINGLE;
						else
							return DataType.DOUBLE;
					}
				case "FLOAT4":
				case "REAL":
					return DataType.SINGLE;
				case "FLOAT8":
				case "DOUBLE PRECISION":
					return DataType.DOUBLE;
				case "INTEGER":
					{
						// length is read as a byte width: 1 gives TINYINT, 2 gives INT16 and 8
						// gives INT64. Anything else, including 4, 0 or a negative value, falls
						// through to INT32.
						if (length == 1)
							return DataType.TINYINT;
						else if (length == 2)
							return DataType.INT16;
						else if (length == 8)
							return DataType.INT64;
						else
							return DataType.INT32;
					}
				case "TINYINT":
					return DataType.TINYINT;
				case "SMALLINT":
					return DataType.INT16;
				case "BIGINT":
					return DataType.INT64;
				case "LONG BYTE":
					return DataType.LONGVARBINARY;
				case "LONG VARCHAR":
					return DataType.LONGVARCHAR;
				// MONEY shares DECIMAL with DECIMAL, so the two cannot be told apart after the
				// conversion.
				case "MONEY":
					return DataType.DECIMAL;
				case "TEXT":
				case "VARCHAR":
					return DataType.VARCHAR;
				case "NCHAR":
					return DataType.NCHAR;
				case "NVARCHAR":
					return DataType.NVARCHAR;
				case "LONG NVARCHAR":
					return DataType.LONGVARWCHAR;
			}
			// The message shows the trimmed, uppercased name, not the caller's raw text.
			throw new MVException(MVErrors.ADO_UNKNOWN_DATATYPE, new object[] { "Ingres type: " + typeName });
		}


		/// <summary>
		/// Has the same shape as IngresToDataType, with the same null check, normalisation and
		/// length rules for FLOAT and INTEGER. It adds names such as BOOL, NUMERIC, INTERVAL, INT2,
		/// INT4, INT8, BPCHAR and CHARACTER VARYING.
		/// </summary>
		public static DBEnums.DataType PostgreSQLToDataType(String typeName, int length)
		{
			if (typeName == null)
				throw new MVException(MVErrors.ADO_UNKNOWN_DATATYPE, new object[] { "PostgreSQL type: NULL" });
			// The normalisation matches IngresToDataType, so " int8" is left with its leading
			// space and falls to the throw, while "int8 " matches INT64.
			typeName = typeName.TrimEnd(System.Array.Empty<char>()).ToUpperInvariant();
			switch (typeName)
			{
				case "BOOL":
				case "BOOLEAN":
					return DataType.BOOLEAN;
				case "BYTE":
					return DataType.TINYINT;
				case "BYTE VARYING":
					return DataType.VARBINARY;
				case "C":
				case "CHAR":
				case "CHARACTER":
					return DataType.CHAR;
				case "DATE":
				case "ANSIDATE":
				// A bare TIMESTAMP is accepted here, next to the longer spellings with and without
				// time zone.
				case "TIMESTAMP":
				case "TIMESTAMP WITHOUT TIME ZONE":
				case "TIMESTAMP WITH TIME ZONE":
				case "TIMESTAMP WITH LOCAL TIME ZONE":
					return DataType.DATETIME;
				case "DECIMAL":
				case "NUMERIC":
					return DataType.DECIMAL;
				case "FLOAT":
					{
						if (length == 4)
							return DataType.SINGLE;
						else
							return DataType.DOUBLE;
					}
				case "FLOAT4":
				case "REAL":
					return DataType.SINGLE;
				case "FLOAT8":
				case "DOUBLE PRECISION":
					return DataType.DOUBLE;
				case "INTEGER":
					{
						if (length == 1)
							return DataType.TINYINT;
						else if (length == 2)
							return DataType.INT16;
						else if (length == 8)
							return DataType.INT64;
						else
							return DataType.INT32;
					}
				// INTERVAL becomes TIMESPAN, and no other name in this switch gives that value.
				case "INTERVAL":
					return DataType.TIMESPAN;
				case "TINYINT":
					return DataType.TINYINT;
				case "SMALLINT":
				case "INT2":
					return DataType.INT16;
				case "INT4":
					return DataType.INT32;
				case "BIGINT":
				case "INT8":
					return DataType.INT64;
				case "LONG BYTE":
					return DataType.LONGVARBINARY;
				case "LONG VARCHAR":
					return DataType.LONGVARCHAR;
				case "MONEY":
					return DataType.DECIMAL;
				// BPCHAR joins the CHAR group, and CHARACTER VARYING below joins VARCHAR.
				case "BPCHAR":
					return DataType.CHAR;
				case "TEXT":
				case "VARCHAR":
				case "CHARACTER VARYING":
					return DataType.VARCHAR;
				case "NCHAR":
					return DataType.NCHAR;
				case "NVARCHAR":
					return DataType.NVARCHAR;
				case "LONG NVARCHAR":
					return DataType.LONGVARWCHAR;
				// The time-only names map to TIME (21) here, not DATETIME (12), so the same name
				// can give different results depending on which converter handles it.
				case "TIME":
				case "TIME WITHOUT TIME ZONE":
				case "TIME WITH TIME ZONE":
				case "TIME WITH LOCAL TIME ZONE":
				  return DataType.TIME;
				}
			// Reached only when no case returned, and it reports the normalised name.
			throw new MVException(MVErrors.ADO_UNKNOWN_DATATYPE, new object[] { "PostgreSQL type: " + typeName });
		}

		/// <summary>
		/// Normalises the name like the other vendor converters, but the length argument is never
		/// read here. For several names it returns UNKNOWN (-1) instead of throwing, so callers
		/// must check for that value as well as catch MVException.
		/// </summary>
		public static DBEnums.DataType OracleToDataType(String typeName, int length)
		{
			if (typeName == null)
				throw new MVException(MVErrors.ADO_UNKNOWN_DATATYPE, new object[] { "Oracle type: NULL" });
			typeName = typeName.TrimEnd(System.Array.Empty<char>()).ToUpperInvariant();
			switch (typeName)
			{
				// These names return UNKNOWN without an exception, so an unsupported column
				// arrives as a value the caller has to test for.
				case "ARRAY":
				case "BFILE":
				case "BLOB":
					return DataType.UNKNOWN;
				case "BYTE":
					return DataType.TINYINT;
				case "CHAR":
					return DataType.CHAR;
				// INTERVALDS returns UNKNOWN, while INTERVALYM is given INT64.
				case "INTERVALDS":
					return DataType.UNKNOWN;
				case "INTERVALYM":
					return DataType.INT64;
				case "DATE":
				case "INGRESDATE":
				case "ANSIDATE":
				case "TIMESTAMP WITHOUT TIME ZONE":
				case "TIMESTAMP WITH TIME ZONE":
				case "TIMESTAMP WITH LOCAL TIME ZONE":
				case "TIME WITHOUT TIME ZONE":
				case "TIME WITH TIME ZONE":
				case "TIME WITH LOCAL TIME ZONE":
					return DataType.DATETIME;
				case "DECIMAL":
					return DataType.DECIMAL;
				case "MONEY":
					return DataType.DECIMAL;
				// FLOAT always maps to SINGLE here, whatever the length, unlike the length test in
				// IngresToDataType and PostgreSQLToDataType.
				case "BINARYFLOAT":
				case "BINARY_FLOAT":
				case "FLOAT":
				case "FLOAT4":
				case "REAL":
					return DataType.SINGLE;
				case "BINARYDOUBLE":
				case "BINARY_DOUBLE":
				case "DOUBLE":
				case "FLOAT8":
				case "DOUBLE PRECISION":
					return DataType.DOUBLE;
				// NUMBER always gives DECIMAL, with no narrowing to an integer type by precision.
				case "NUMBER":
					return DataType.DECIMAL;
				case "INT16":
				case "SMALLINT":
					return DataType.INT16;
				case "INT32":
					return DataType.INT32;
				case "INT64":
				case "BIGINT":
					return DataType.INT64;
				case "TINYINT":
					return DataType.TINYINT;
				case "LONG BYTE":
					return DataType.LONGVARBINARY;
				case "LONG VARCHAR":
					return DataType.LONGVARCHAR;
				case "TEXT":
				case "VARCHAR":
				// VARCHAR2 and NVARCHAR2 are accepted next to the plain spellings and share their
				// results.
				case "VARCHAR2":
					return DataType.VARCHAR;
				case "NCHAR":
					return DataType.NCHAR;
				case "NVARCHAR":
				case "NVARCHAR2":
					return DataType.NVARCHAR;
				case "LONG NVARCHAR":
					return DataType.LONGVARWCHAR;
			}
			// Reached for any name missing from the switch.
			throw new MVException(MVErrors.ADO_UNKNOWN_DATATYPE, new object[] { "Oracle type: " + typeName });
		}

		/// <summary>
		/// Matches fldType exactly, with no trimming or case folding, so "anyType" needs its
		/// capital T and "String" would throw. A null fldType matches no case and also ends in the
		/// MVException. fieldName is used only to build that message.
		/// </summary>
		public static DBEnums.DataType MapSfdcTypeToDBEnums(String fldType, String fieldName)
		{
			switch (fldType)
			{
				// Three text-like kinds (string, encryptedstring and textarea) all map to NCHAR,
				// so they cannot be told apart afterwards.
				case "string":
					return DataType.NCHAR;
				case "encryptedstring":
					return DataType.NCHAR;
				case "boolean":
					return DataType.BOOLEAN;
				case "int":
					return DataType.INT32;
				case "double":
					return DataType.DOUBLE;
				case "date":
					return DataType.DATE;
				case "datetime":
					return DataType.DATETIME;
				// Field kinds with no core equivalent get members from the 10300 block of
				// DataType, while currency, int, double, date and datetime reuse core members.
				case "base64":
					return DataType.SF_BASE64;
				case "id":
					return DataType.SF_ID;
				case "reference":
					return DataType.SF_REFERENCE;
				case "currency":
					return DataType.DECIMAL;
				case "textarea":
					return DataType.NCHAR;
				case "percent":
					return DataType.SF_PERCENT;
				case "phone":
					return DataType.SF_PHONE;
				case "url":
					return DataType.SF_URL;
				case "email":
					return DataType.SF_EMAIL;
				case "picklist":
					return DataType.SF_PICKLIST;
				case "multipicklist":
					return DataType.SF_MULTIPICKLIST;
				case "anyType":
					return DataType.SF_ANYTYPE;
				case "location":
					return DataType.SF_LOCATION;
				case "address":
					return DataType.SF_ADDRESS;
				case "combobox":
					return DataType.SF_COMBOBOX;
			}
			throw new MVException(MVErrors.ADO_UNKNOWN_DATATYPE,
					   new object[] {
													"Salesforce fieldName: " + fieldName + 
													"  type: " +
													fldType});
		}

		/// <summary>
		/// Never throws. A null code, a string code and any code not listed all give VARWCHAR, so
		/// an unrecognised schema type is treated as text.
		/// </summary>
		public static DBEnums.DataType XmlCodeToDataType(XmlTypeCode? xmlCode)
		{
			if (xmlCode == null)
				return DataType.VARWCHAR;
			if (xmlCode != null)
			{
				switch ((XmlTypeCode)xmlCode)
				{
					case XmlTypeCode.Boolean:
						return DataType.BOOLEAN;
					case XmlTypeCode.String:
					case XmlTypeCode.NormalizedString:
						return DataType.VARWCHAR;
					case XmlTypeCode.Decimal:
						return DataType.DECIMAL;
					// Float and Double both give DOUBLE, so a float value is widened rather than
					// kept as SINGLE.
					case XmlTypeCode.Float:
						return DataType.DOUBLE;
					case XmlTypeCode.Double:
						return DataType.DOUBLE;
					case XmlTypeCode.Duration:
						return DataType.TIMESPAN;
					case XmlTypeCode.DateTime:
						return DataType.DATETIME;
					// Time maps to DATETIME, not TIME, and Duration maps to TIMESPAN.
					case XmlTypeCode.Time:
						return DataType.DATETIME;
					case XmlTypeCode.Date:
						return DataType.DATE;
					// The unbounded integer kinds (Integer, NonPositiveInteger, NegativeInteger,
					// NonNegativeInteger, PositiveInteger) all become INT32, so a value outside
					// the Int32 range does not fit the chosen type. Only the explicit Unsigned
					// codes get the unsigned members.
					case XmlTypeCode.Integer:
					case XmlTypeCode.NonPositiveInteger:
					case XmlTypeCode.NegativeInteger:
						return DataType.INT32;
					case XmlTypeCode.Long:
						return DataType.INT64;
					case XmlTypeCode.Int:
						return DataType.INT32;
					case XmlTypeCode.Short:
						return DataType.INT16;
					case XmlTypeCode.Byte:
						return DataType.TINYINT;
					case XmlTypeCode.NonNegativeInteger:
					case XmlTypeCode.PositiveInteger:
						return DataType.INT32;
					case XmlTypeCode.UnsignedLong:
						return DataType.UNSIGNEDBIGINT;
					case XmlTypeCode.UnsignedInt:
						return DataType.UNSIGNEDINT;
					case XmlTypeCode.UnsignedShort:
						return DataType.UNSIGNEDSMALLINT;
					case XmlTypeCode.UnsignedByte:
						return DataType.UNSIGNEDTINYINT;
					default:
						return DataType.VARWCHAR;
				}
			}
			return DataType.VARWCHAR;
		}

    /// <summary>
    /// Pairs a parameter name with a value of any type. The parameterless constructor leaves both
    /// null, and the public setters let a caller fill them in later.
    /// </summary>
    public class DBParams
    {
      public String Name { get; set; }
      public Object Val { get; set; }
			public DBParams() {}
			/// <summary>
			/// Stores both arguments as given, with no check on null or on the value's type.
			/// </summary>
			public DBParams(String name, Object val)
			{
				this.Name = name;
				this.Val = val;
			}
    }
    
		/// <summary>
		/// Values from the tables below are cast to and from int, so each member's number is what
		/// those tables and callers store. Members from 10100 upward hold MS_ types, members
		/// from 10300 upward hold SF_ types and members from 10400 upward the SalesLogix provider's ADAPI_ types, keeping them clear of the core range 0 to 49.
		/// </summary>
		public enum DataType
		{
      /// <summary>
      /// The core members run without gaps from 0 to 49, so a new core member would take 50 and
      /// could not reuse a number, because stored ints would change meaning.
      /// </summary>
      CHAR = 0,
      BSTR = 1,
      VARCHAR = 2,           
      LONGVARCHAR = 3,       
      TEXT = 4,
      NCHAR = 5,
      NVARCHAR = 6,
      WCHAR = 7,
      VARWCHAR = 8,
      NTEXT = 9,
      LONGVARWCHAR = 10,
      BOOLEAN = 11,
      DATETIME = 12,
      DATETIME2 = 13,
      SMALLDATETIME = 14,
      DATE = 15,
      DBDATE = 16,
      DBTIME = 17,
      DBTIMESTAMP = 18,
      DATETIMEOFFSET = 19,
      TIMESPAN = 20,
      TIME = 21,
      TINYINT = 22,
      INT16 = 23,
      INTEGER = 24,
      INT32 = 25,
      INT64 = 26,
      UNSIGNEDBIGINT = 27,
      UNSIGNEDINT = 28,
      UNSIGNEDSMALLINT = 29,
      UNSIGNEDTINYINT = 30,
      SINGLE = 31,
      DOUBLE = 32,
      DECIMAL = 33,
      NUMERIC = 34,
      MONEY = 35,
      SMALLMONEY = 36,
      CURRENCY = 37,
      VARNUMERIC = 38,
      GUID = 39,
      ARRAY = 40,
      BINARY = 41,
      VARBINARY = 42,
      LONGVARBINARY = 43,
      EMPTY = 44,
      ERROR = 45,
      FILETIME = 46,
      CHAPTER = 47,
      GEOGRAPHY = 48,
      GEOMETRY = 49,
      /// <summary>
      /// The block at 10100 is spaced by tens, except for MS_ENTITYNAME at 10155. A new member
      /// placed between two others needs a number that is still free.
      /// </summary>
      MS_LOOKUP = 10100,
      MS_CUSTOMER = 10110,
      MS_PICKLIST = 10120,
      MS_KEY = 10130,
      MS_OWNER = 10140,
      MS_ENTITYREF = 10150,
      MS_ENTITYNAME = 10155,
      MS_STATE = 10160,
      MS_STATUS = 10170,
      MS_PARTYLIST = 10180,
      MS_UNIQUEID = 10190,
      MS_VIRTUAL = 10200,
      MS_ENTITYCOLLECTION = 10210,
      MS_IMAGE = 10220,
      MS_MULTISELECT = 10230,
      SF_BASE64 = 10300,
      SF_ID = 10305,
      SF_REFERENCE = 10310,
      SF_PERCENT = 10315,
      SF_PHONE = 10320,
      SF_URL = 10325,
      SF_EMAIL = 10330,
      SF_PICKLIST = 10335,
      SF_MULTIPICKLIST = 10340,
      SF_ANYTYPE = 10345,
      SF_LOCATION = 10350,
      SF_ADDRESS = 10355,
      SF_COMBOBOX = 10360,      
      /// <summary>
      /// CALCULATED and the two I_USER_DEFINED members continue the 10300 block in steps of five
      /// after SF_COMBOBOX, stopping below 10400.
      /// </summary>
      CALCULATED = 10365,
      I_USER_DEFINED_2225 = 10370,
      I_USER_DEFINED_2226 = 10375,
      ADAPI_BOOL_T = 10400,
      ADAPI_CHAR_T = 10405,
      ADAPI_COLUMN_NAME_T = 10410,
      ADAPI_DATE_T = 10415,
      ADAPI_DATETIME_T = 10420,
      ADAPI_INT_T = 10425,
      ADAPI_LONGCHAR_T = 10430,
      ADAPI_LONGVARCHAR_T = 10435,
      ADAPI_MONEY_T = 10440,
      ADAPI_NUMBER_T = 10445,
      ADAPI_TIME_T = 10450,
      /// <summary>
      /// UNKNOWN is the value OracleToDataType returns for names it knows but does not map. No row
      /// in the map tables produces it.
      /// </summary>
      UNKNOWN = -1
		}

    /// <summary>
    /// Undefined is 0, so a field of this type that was never assigned reads as Undefined rather
    /// than as a match result.
    /// </summary>
    public enum MatchResult
    {
      Undefined = 0,
      NoMatch = 1,
      SingleMatch = 2,
      MultipleMatch = 3
    }
    /// <summary>
    /// These numbers are the first element of each SQLServerNetLibs row.
    /// </summary>
    public enum NetLibs
    {
      DEFAULT = 0,
      NAMEDPIPE = 1,
      TCPIP = 2,
      MULTIPROC = 3
    }
    /// <summary>
    /// NotModified is 0 and therefore the default for a field that was never assigned.
    /// </summary>
    public enum TableOpResult
    {
      NotModified = 0,
      Inserted = 1,
      Updated = 2,
      Deleted = 3,
      DataError = 4
    }
       
    /// <summary>
    /// Pairs each NetLibs value, cast to int, with its display text, so a lookup by code returns a
    /// label and a lookup by label returns a code.
    /// </summary>
    public static IntToStr[] SQLServerNetLibs = new IntToStr[] {
      new IntToStr((int)NetLibs.DEFAULT, "Use Default" ),
      new IntToStr((int)NetLibs.NAMEDPIPE, "Named Pipes" ),
      new IntToStr((int)NetLibs.TCPIP, "TCP/IP" ),
      new IntToStr((int)NetLibs.MULTIPROC, "Multi-Protocol (Windows RPC)" )
    };

		/// <summary>
		/// The labels come from SslMode.ToString, so each label is exactly the Npgsql member name.
		/// Three modes are listed: Disable, Prefer and Require.
		/// </summary>
		public static IntToStr[] Npgsql_SSLModes = new IntToStr[] 
    {
		  new IntToStr((int)SslMode.Disable, SslMode.Disable.ToString() ),
		  new IntToStr((int)SslMode.Prefer, SslMode.Prefer.ToString()),
		  new IntToStr((int)SslMode.Require, SslMode.Require.ToString())
		};

    /// <summary>
    /// The operation codes are spaced by 10, from 10 to 120. They are matched as values, not used
    /// as indexes, and their order differs from the listing order: ROW_INSERTNOTEXIST (50) comes
    /// second in TABLEOPS.
    /// </summary>
    public const int ROW_INSERT = 10;
    public const int ROW_UPDATE = 20;
    public const int ROW_UPDATEALL = 30;
    public const int ROW_UPDATECREATE = 40;
    public const int ROW_INSERTNOTEXIST = 50;
    public const int ROW_UPDATECREATEDUAL = 60;
    public const int ROW_MATCH = 70;
    public const int ROW_MATCHALL = 80;
    public const int ROW_DEL = 90;
    public const int ROW_DELALL = 100;
    public const int ROW_MATCHFORCHILD_CNE = 110;
    public const int ROW_MATCHFORCHILD_COU = 120;

    /// <summary>
    /// Offers ten of the twelve ROW_ codes, leaving out ROW_DEL and ROW_DELALL, which appear only
    /// in TABLEOPS_PRO.
    /// </summary>
    public static readonly IntToStr[] TABLEOPS = new IntToStr[] {
      new IntToStr(ROW_INSERT, "Create new record always" ),
			new IntToStr(ROW_INSERTNOTEXIST, "Create new record if not existing" ),
      new IntToStr(ROW_UPDATE, "Update existing record - unique match" ),
      new IntToStr(ROW_UPDATEALL, "Update existing record - all matches" ),
      new IntToStr(ROW_UPDATECREATE, "Update existing or create new record - separate maps" ),
      new IntToStr(ROW_UPDATECREATEDUAL, "Update existing or create new record - single map" ),
      new IntToStr(ROW_MATCH, "Match a single existing record" ),
      new IntToStr(ROW_MATCHALL, "Match multiple existing records" ),
			new IntToStr(ROW_MATCHFORCHILD_CNE, "Match for Child 'Create Not Exist' operation" ),
			new IntToStr(ROW_MATCHFORCHILD_COU, "Match for Child 'Create Or Update' operation" )
    };

    /// <summary>
    /// Holds the same ten rows as TABLEOPS in the same order, followed by the two delete
    /// operations. A change to one of the ten rows has to be made in both tables.
    /// </summary>
    public static readonly IntToStr[] TABLEOPS_PRO = new IntToStr[]{
      new IntToStr(ROW_INSERT, "Create new record always" ),
			new IntToStr(ROW_INSERTNOTEXIST, "Create new record if not existing" ),
      new IntToStr(ROW_UPDATE, "Update existing record - unique match" ),
      new IntToStr(ROW_UPDATEALL, "Update existing record - all matches" ),
      new IntToStr(ROW_UPDATECREATE, "Update existing or create new record - separate maps" ),
      new IntToStr(ROW_UPDATECREATEDUAL, "Update existing or create new record - single map" ),
      new IntToStr(ROW_MATCH, "Match a single existing record" ),
      new IntToStr(ROW_MATCHALL, "Match multiple existing records" ),
			new IntToStr(ROW_MATCHFORCHILD_CNE, "Match for Child 'Create Not Exist' operation" ),
			new IntToStr(ROW_MATCHFORCHILD_COU, "Match for Child 'Create Or Update' operation" ),
			new IntToStr(ROW_DEL, "(PRO) Delete a single existing record" ),
      new IntToStr(ROW_DELALL, "(PRO) Delete multiple existing records" ),
    };

    /// <summary>
    /// Error kinds, numbered 10, 20 and 30. Each one lines up with a column of TABLEOP_ERRORDEF
    /// through the TABLEOP_IND_ constants below.
    /// </summary>
    public const int ERR_NOMATCH = 10;
    public const int ERR_MULTMATCH = 20;
    public const int ERR_DATAERR = 30;

    /// <summary>
    /// The action codes are spaced by 10. The two rollback variants take 40 and 50 instead of
    /// sitting next to the actions they extend.
    /// </summary>
    public const int ERRACT_CONTINUE = 10;
    public const int ERRACT_STOPROW = 20;
    public const int ERRACT_STOPTRANS = 30;
    public const int ERRACT_STOPROW_ROLLBACK = 40;
    public const int ERRACT_STOPTRANS_ROLLBACK = 50;

    /// <summary>
    /// Lists the actions in the order 10, 20, 40, 30, 50, so the label order differs from the
    /// numeric order. The codes, not the positions, identify each action.
    /// </summary>
    public static readonly IntToStr[] ERROPTS = new IntToStr[] {
      new IntToStr(ERRACT_CONTINUE, "Continue processing this source row" ),
      new IntToStr(ERRACT_STOPROW, "Stop processing this source row" ),
			new IntToStr(ERRACT_STOPROW_ROLLBACK, "Stop processing this source row and rollback the transaction" ),
			new IntToStr(ERRACT_STOPTRANS, "Stop the run" ),
			new IntToStr(ERRACT_STOPTRANS_ROLLBACK, "Stop the run and rollback the transation" )
    };

    // maps row oper type to the default actions for data error, no match and multiple match
    public static readonly int[][] TABLEOP_ERRORDEF = new int[][] {
	                              new int[] {ROW_INSERT, ERRACT_STOPROW, ERRACT_CONTINUE, ERRACT_CONTINUE},
																new int[] {ROW_INSERTNOTEXIST, ERRACT_STOPROW, ERRACT_CONTINUE, ERRACT_STOPROW},
		                            new int[] {ROW_UPDATE, ERRACT_STOPROW, ERRACT_STOPROW, ERRACT_STOPROW},
		                            new int[] {ROW_UPDATEALL, ERRACT_STOPROW, ERRACT_STOPROW, ERRACT_CONTINUE},
		                            new int[] {ROW_UPDATECREATE, ERRACT_STOPROW, ERRACT_CONTINUE, ERRACT_STOPROW},
		                            new int[] {ROW_UPDATECREATEDUAL, ERRACT_STOPROW, ERRACT_CONTINUE, ERRACT_STOPROW},
		                            new int[] {ROW_MATCH, ERRACT_STOPROW, ERRACT_STOPROW, ERRACT_STOPROW},
		                            new int[] {ROW_MATCHALL, ERRACT_STOPROW, ERRACT_STOPROW, ERRACT_CONTINUE},
																new int[] {ROW_MATCHFORCHILD_CNE, ERRACT_STOPROW, ERRACT_CONTINUE, ERRACT_STOPROW},
																new int[] {ROW_MATCHFORCHILD_COU, ERRACT_STOPROW, ERRACT_CONTINUE, ERRACT_STOPROW},
																new int[] {ROW_DEL, ERRACT_STOPROW, ERRACT_STOPROW, ERRACT_STOPROW},
																new int[] {ROW_DELALL, ERRACT_STOPROW, ERRACT_STOPROW, ERRACT_CONTINUE},
    };

    /// <summary>
    /// These are column indexes into each TABLEOP_ERRORDEF row. For example, the ROW_UPDATEALL row
    /// gives ERRACT_CONTINUE (10) at index TABLEOP_IND_MULTMATCH and ERRACT_STOPROW (20) at
    /// TABLEOP_IND_NOMATCH. A ROW_ code such as 50 is not a row index, so a row has to be found by
    /// comparing index 0.
    /// </summary>
    public const int TABLEOP_IND_OP = 0;
    public const int TABLEOP_IND_DATAERR = 1;
    public const int TABLEOP_IND_NOMATCH = 2;
    public const int TABLEOP_IND_MULTMATCH = 3;

		/// <summary>
		/// OPEN_FAIL and EOF are both -1, so a bare int cannot tell a failed open from end of
		/// input.
		/// </summary>
		public const int OPEN_OK = 0;
		public const int OPEN_FAIL = -1;
		public const int EOF = -1;

    /// <summary>
    /// Source kinds numbered 1 to 10. NO_SETUP takes 8 in the middle of the range, so it can also
    /// be stored in a source-kind field.
    /// </summary>
    public const int SRC_TXT = 1;
    public const int SRC_CSV = 2;
    public const int SRC_DBF = 3;
    public const int SRC_XLS = 4;
    public const int SRC_MDB = 5;
    public const int SRC_SQL = 6;
    public const int SRC_SYSDSN = 7;
    public const int NO_SETUP = 8;
    public const int SRC_ORACLE = 9;
    public const int SRC_SALESLOGIX = 10;

    /// <summary>
    /// Two match modes, numbered 1 and 2, kept separate from the ROW_MATCH operation codes.
    /// </summary>
    public const int MATCHALL = 1;
    public const int MATCHUNIQUE = 2;

    /// <summary>
    /// Gives the file pattern for each file-based source. SRC_TXT, SRC_SYSDSN, NO_SETUP and
    /// SRC_SALESLOGIX have no row. The SRC_CSV pattern joins two patterns with a semicolon, so it
    /// covers both .csv and .txt files.
    /// </summary>
    public static readonly IntToStr[] sourceTypeToFileExt = new IntToStr[] {
      new IntToStr( SRC_XLS, "*.xls" ),
      new IntToStr( SRC_MDB, "*.mdb" ),
      new IntToStr( SRC_CSV, "*.csv;*.txt" ),
      new IntToStr( SRC_DBF, "*.dbf" ),
      new IntToStr( SRC_SQL, "*.mdf" ),
      new IntToStr( SRC_ORACLE, "*.mdf" ),
    };

    /// <summary>
    /// Holds the display labels for the selectable sources. SRC_TXT, NO_SETUP and SRC_SALESLOGIX
    /// are not offered here.
    /// </summary>
    public static readonly IntToStr[] sourceTypes = new IntToStr[] {
      new IntToStr( SRC_XLS, "Excel files (*.xls)" ),
      new IntToStr( SRC_MDB, "Access files (*.mdb)" ),
      new IntToStr( SRC_CSV, "Text files (*.csv;*.txt)" ),
      new IntToStr( SRC_DBF, "DBase files (*.dbf)" ),
      new IntToStr( SRC_SQL, "SQL Server databases (*.mdf)" ),
      new IntToStr( SRC_SYSDSN, "System DSN" ),
      new IntToStr( SRC_ORACLE, "Oracle" )
    };

    /// <summary>
    /// These repeat the pattern text found in sourceTypeToFileExt, so a changed pattern has to be
    /// edited in both places.
    /// </summary>
    public const String SRC_CSV_EXTS = "*.csv;*.txt";
    public const String SRC_DBF_EXTS = "*.dbf";
    public const String SRC_XLS_EXTS = "*.xls";
    public const String SRC_MDB_EXTS = "*.mdb";
    public const String SRC_SQL_EXTS = "*.mdf";
    public const String SRC_ORA_EXTS = "*.mdf";

    /// <summary>
    /// Every key is lowercase because StringToDataType lowercases its input, so a key containing a
    /// capital letter could never match. Full .NET type names such as "system.int32" sit next to
    /// SQL names such as "int", and many keys share one DataType: "image", "binary", "varbinary"
    /// and "system.byte[]" all give BINARY, while "xml" gives NVARCHAR.
    /// </summary>
    public static IntToStr[] MapStringToDataType = new IntToStr[] {
			new IntToStr((int)DataType.NCHAR, "system.string"),
			new IntToStr((int)DataType.INT32, "system.int32"),
			new IntToStr((int)DataType.DOUBLE, "system.double"),
			new IntToStr((int)DataType.DATETIME, "system.datetime"),
			new IntToStr((int)DataType.INT16, "system.int16"),
			new IntToStr((int)DataType.INT64, "system.int64"),
			new IntToStr((int)DataType.SINGLE, "system.single"),
			new IntToStr((int)DataType.DECIMAL, "system.decimal"),
			new IntToStr((int)DataType.GUID, "system.guid"),
			new IntToStr((int)DataType.TINYINT, "system.byte"),
			new IntToStr((int)DataType.BOOLEAN, "system.boolean"),
			new IntToStr((int)DataType.BOOLEAN, "bit"),
			new IntToStr((int)DataType.NVARCHAR, "nvarchar"),
			new IntToStr((int)DataType.NCHAR, "nchar"),
			new IntToStr((int)DataType.NTEXT, "ntext"),
			new IntToStr((int)DataType.VARCHAR, "varchar"),
			new IntToStr((int)DataType.CHAR, "char"),
			new IntToStr((int)DataType.TEXT, "text"),
			new IntToStr((int)DataType.INT32, "int"),
			new IntToStr((int)DataType.TINYINT, "tinyint"),
			new IntToStr((int)DataType.INT16, "smallint"),
			new IntToStr((int)DataType.INT16, "short"),
			new IntToStr((int)DataType.INT64, "bigint"),
			new IntToStr((int)DataType.INT64, "long"),
			new IntToStr((int)DataType.SINGLE, "single"),
			new IntToStr((int)DataType.DOUBLE, "double"),
			new IntToStr((int)DataType.SINGLE, "float"),
			new IntToStr((int)DataType.DOUBLE, "real"),
			new IntToStr((int)DataType.DECIMAL, "decimal" ),
			new IntToStr((int)DataType.DECIMAL, "money" ),
			new IntToStr((int)DataType.DECIMAL, "numeric" ),
			new IntToStr((int)DataType.DECIMAL, "smallmoney" ),
			new IntToStr((int)DataType.DATETIME, "datetime"),
			new IntToStr((int)DataType.DATETIME, "date"),
			new IntToStr((int)DataType.SMALLDATETIME, "smalldatetime"),
			new IntToStr((int)DataType.DATETIME, "timestamp"),
			new IntToStr((int)DataType.DATETIME, "datetime2"),
			new IntToStr((int)DataType.DATETIMEOFFSET, "datetimeoffset"),
			new IntToStr((int)DataType.TIMESPAN, "time"),
			new IntToStr((int)DataType.TIMESPAN, "system.timespan"),
			new IntToStr((int)DataType.GEOGRAPHY, "geography"),
			new IntToStr((int)DataType.GEOMETRY, "geometry"),
			new IntToStr((int)DataType.GUID, "uniqueidentifier"),
			new IntToStr((int)DataType.BINARY, "image"),
			new IntToStr((int)DataType.BINARY, "binary"),
			new IntToStr((int)DataType.BINARY, "varbinary"),
			new IntToStr((int)DataType.BINARY, "system.byte[]"),
			new IntToStr((int)DataType.NVARCHAR, "xml"),
    };

    /// <summary>
    /// Each row is {OleDbType code, DataType number}, scanned by OleDbToDataType. OleDbType.Numeric
    /// yields DECIMAL here, while OdbcType.Numeric yields NUMERIC in MapOdbcToDataType.
    /// </summary>
    public static int[][] MapOleDbToDataType = new int[][] {
			new int[] {(int)System.Data.OleDb.OleDbType.TinyInt, (int)DataType.TINYINT},
			new int[] {(int)System.Data.OleDb.OleDbType.SmallInt, (int)DataType.INT16},
      new int[] {(int)System.Data.OleDb.OleDbType.Integer, (int)DataType.INT32},
      new int[] {(int)System.Data.OleDb.OleDbType.BigInt, (int)DataType.INT64},
      new int[] {(int)System.Data.OleDb.OleDbType.VarWChar, (int)DataType.NVARCHAR},
      new int[] {(int)System.Data.OleDb.OleDbType.LongVarWChar, (int)DataType.NTEXT},
      new int[] {(int)System.Data.OleDb.OleDbType.WChar, (int)DataType.NCHAR},
      new int[] {(int)System.Data.OleDb.OleDbType.BSTR, (int)DataType.NCHAR},
      new int[] {(int)System.Data.OleDb.OleDbType.VarChar, (int)DataType.VARCHAR},
      new int[] {(int)System.Data.OleDb.OleDbType.LongVarChar, (int)DataType.TEXT},
      new int[] {(int)System.Data.OleDb.OleDbType.Char, (int)DataType.CHAR},
      new int[] {(int)System.Data.OleDb.OleDbType.Date, (int)DataType.DATE},
      new int[] {(int)System.Data.OleDb.OleDbType.DBDate, (int)DataType.DBDATE},
      new int[] {(int)System.Data.OleDb.OleDbType.DBTime, (int)DataType.DBTIME},
      new int[] {(int)System.Data.OleDb.OleDbType.DBTimeStamp, (int)DataType.DBTIMESTAMP},
      new int[] {(int)System.Data.OleDb.OleDbType.Single, (int)DataType.SINGLE},
      new int[] {(int)System.Data.OleDb.OleDbType.Double, (int)DataType.DOUBLE},
      new int[] {(int)System.Data.OleDb.OleDbType.Decimal, (int)DataType.DECIMAL},
      new int[] {(int)System.Data.OleDb.OleDbType.Currency, (int)DataType.CURRENCY},
      new int[] {(int)System.Data.OleDb.OleDbType.Numeric, (int)DataType.DECIMAL},
      new int[] {(int)System.Data.OleDb.OleDbType.Boolean, (int)DataType.BOOLEAN},
      new int[] {(int)System.Data.OleDb.OleDbType.Binary, (int)DataType.BINARY} 
    };

    /// <summary>
    /// Each row is {Odbc code, DataType number}. The rows with plain integers are compared with the
    /// incoming int exactly as written, and since the first match wins, row order decides the
    /// result whenever two rows share a code.
    /// </summary>
    public static int[][] MapOdbcToDataType = new int[][] {
      new int[] {(int)System.Data.Odbc.OdbcType.NChar, (int)DataType.NCHAR},
      new int[] {(int)System.Data.Odbc.OdbcType.NText, (int)DataType.NTEXT},
      new int[] {(int)System.Data.Odbc.OdbcType.NVarChar, (int)DataType.NVARCHAR},
      new int[] {(int)System.Data.Odbc.OdbcType.Char, (int)DataType.CHAR},
      new int[] {(int)System.Data.Odbc.OdbcType.Text, (int)DataType.TEXT},
      new int[] {(int)System.Data.Odbc.OdbcType.VarChar, (int)DataType.VARCHAR},
      new int[] {-1, (int)DataType.LONGVARCHAR},
      new int[] {(int)System.Data.Odbc.OdbcType.TinyInt, (int)DataType.TINYINT},
      new int[] {-6, (int)DataType.TINYINT},
      new int[] {(int)System.Data.Odbc.OdbcType.SmallInt, (int)DataType.INT16},
      new int[] {(int)System.Data.Odbc.OdbcType.Int, (int)DataType.INT32},
      new int[] {(int)System.Data.Odbc.OdbcType.BigInt, (int)DataType.INT64},
      new int[] {(int)System.Data.Odbc.OdbcType.BigInt, (int)DataType.INT64},
      new int[] {-5, (int)DataType.UNSIGNEDBIGINT},
      new int[] {(int)System.Data.Odbc.OdbcType.Real, (int)DataType.SINGLE},
      new int[] {(int)System.Data.Odbc.OdbcType.Double, (int)DataType.DOUBLE},
      new int[] {(int)System.Data.Odbc.OdbcType.Decimal, (int)DataType.DECIMAL}, 
      new int[] {(int)System.Data.Odbc.OdbcType.Numeric, (int)DataType.NUMERIC}, 
      new int[] {(int)System.Data.Odbc.OdbcType.Date, (int)DataType.DATE},
      new int[] {(int)System.Data.Odbc.OdbcType.DateTime, (int)DataType.DBDATE},
      new int[] {(int)System.Data.Odbc.OdbcType.Time, (int)DataType.DBTIME},
      new int[] {(int)System.Data.Odbc.OdbcType.SmallDateTime, (int)DataType.DBTIME},
      new int[] {(int)System.Data.Odbc.OdbcType.Timestamp, (int)DataType.DBTIMESTAMP},
      new int[] {(int)System.Data.Odbc.OdbcType.Bit, (int)DataType.BOOLEAN},
      new int[] {(int)System.Data.Odbc.OdbcType.Binary, (int)DataType.BINARY},
      new int[] {91, (int)DataType.DBDATE},
      new int[] {92, (int)DataType.DBTIME},
      new int[] {93, (int)DataType.DBTIMESTAMP},
    };

    /// <summary>
    /// Keyed by OleDbType codes like MapOleDbToDataType and holds the same pairs in the same order,
    /// except that it has no Boolean row.
    /// </summary>
    public static int[][] MapOracleToDataType = new int[][] {
			new int[] {(int)OleDbType.TinyInt, (int)DataType.TINYINT},
			new int[] {(int)OleDbType.SmallInt, (int)DataType.INT16},
      new int[] {(int)OleDbType.Integer, (int)DataType.INT32},
      new int[] {(int)OleDbType.BigInt, (int)DataType.INT64},
      new int[] {(int)OleDbType.VarWChar, (int)DataType.NVARCHAR},
      new int[] {(int)OleDbType.LongVarWChar, (int)DataType.NTEXT},
      new int[] {(int)OleDbType.WChar, (int)DataType.NCHAR},
      new int[] {(int)OleDbType.BSTR, (int)DataType.NCHAR},
      new int[] {(int)OleDbType.VarChar, (int)DataType.VARCHAR},
      new int[] {(int)OleDbType.LongVarChar, (int)DataType.TEXT},
      new int[] {(int)OleDbType.Char, (int)DataType.CHAR},
      new int[] {(int)OleDbType.Date, (int)DataType.DATE},
      new int[] {(int)OleDbType.DBDate, (int)DataType.DBDATE},
      new int[] {(int)OleDbType.DBTime, (int)DataType.DBTIME},
      new int[] {(int)OleDbType.DBTimeStamp, (int)DataType.DBTIMESTAMP},
      new int[] {(int)OleDbType.Single, (int)DataType.SINGLE},
      new int[] {(int)OleDbType.Double, (int)DataType.DOUBLE},
      new int[] {(int)OleDbType.Decimal, (int)DataType.DECIMAL},
      new int[] {(int)OleDbType.Currency, (int)DataType.CURRENCY},
      new int[] {(int)OleDbType.Numeric, (int)DataType.DECIMAL},
      new int[] {(int)OleDbType.Binary, (int)DataType.BINARY}  
    };  
  }
}

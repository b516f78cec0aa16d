using System;
using System.Collections;
using System.IO;
using System.Text;
using com.peltatec.inaport.db;
using com.peltatec.inaport.exceptions;


namespace com.peltatec.utils
{
    /// <summary>
    /// This class provides various string and phone number parsing and
    /// manipulation utilities.
    /// </summary>
    public static class Utils
    {
        #region Constants

        public const long JAVABASETIME = 590114592000000000;
        private const long MSDELTA = 31241376000000000;
        #endregion Constants

        #region String utilities

        /// <summary>
        /// Makes sure there are two single quotes for every one single quote
        /// in a string.  This makes sure that all (values)='(string)' values
        /// passed to the database are correctly quoted.
        /// </summary>
        /// <param name="str">The input string.</param>
        /// <returns>The input string unchanged if it holds no single quotes;
        /// otherwise a copy in which every single quote is doubled.</returns>
        public static string chkQuotes (string str)
        {
            // Null is passed back as is.
            if (str == null) return str;
            // Only strings that hold a quote are copied. Others come back unchanged, and "O'Brien"
            // gives "O''Brien".
            if (str.IndexOf('\'')!=-1) {
                // Ten spare slots hold a few added quotes before the builder has to grow.
                StringBuilder sb = new StringBuilder(str.Length+10);
                foreach (char ch in str) {
                    if (ch == '\'') 
                        sb.Append('\'');
                    sb.Append(ch);
                }
                str = sb.ToString();
            }
            return str;
        }

        /// <summary>
        /// Returns today's date as a string with the format
        /// "<c>yyyymmdd hh:mm:ss</c>".  This is used when entering lastchange
        /// dates.
        /// </summary>
        /// <returns>Today's date as a string.</returns>
        public static string nowStr()
        {
            // Uses local time on a 24-hour clock, with no time zone marker.
            return DateTime.Now.ToString ("yyyyMMdd HH:mm:ss");
        }

        /// <summary>
        /// Right pads a string with white space to the desired length.
        /// </summary>
        /// <remarks>
        /// This can return a string longer than the desired length if the
        /// original string is longer.  Strings are never truncated using
        /// this utility.
        /// </remarks>
        /// <param name="str">The input string.</param>
        /// <param name="totLen">The desired string length.</param>
        /// <returns>The padded string.</returns>
        public static string padStr (string str, int totLen)
        {
            // str must not be null. For example, ("ab", 5) gives "ab   ".
            if (str.Length < totLen) {
                StringBuilder sb = new StringBuilder (str);
                for (int ii=0; ii < totLen-str.Length; ii++) {
                    sb.Append (' ');
                }
                str = sb.ToString ();
            }
            return str;
        }

        /// <summary>
        /// Left pads a string with white space to the desired length.
        /// </summary>
        /// <remarks>
        /// This can return a string longer than the desired length if the
        /// original string is longer.  Strings are never truncated using
        /// this utility.
        /// </remarks>
        /// <param name="str">The input string.</param>
        /// <param name="totLen">The desired string length.</param>
        /// <returns>The padded string.</returns>
        public static string lftPadStr (string str, int totLen)
        {
            if (str.Length < totLen) {
                StringBuilder sb = new StringBuilder (str);
                // The count uses the unchanged str, so exactly totLen - str.Length spaces go in
                // front: ("42", 5) gives "   42".
                for (int ii = 0; ii < totLen - str.Length; ii++) {
                    sb.Insert (0, ' ');
                }
                str = sb.ToString();
            }
            return str;
        }

        /// <summary>
        /// Checks to see if the object is null, string-empty, string-"NULL_VALUE",
        /// or a database Null value.
        /// </summary>
        /// <param name="o">The object to examine.</param>
        /// <returns><c>true</c> if the conditions above are met.</returns>
        public static bool IsNullOrEmpty (Object o)
        {
            if (o == null)
                return true;
            if (o is string) {
                string val = (string)o;
                // The "NULL_VALUE" check is case-sensitive, and a string of only spaces does not
                // count as empty.
                return val.Length == 0 || val.Equals("NULL_VALUE");
            }
            if (o is DBNull)
                return true;
            return false;
        }

        /// <summary>
        /// Checks if the object is a number.
        /// </summary>
        /// <param name="o">The object (if any)</param>
        /// <returns><c>true</c> only if the passed object represents a number (double,
        /// float, int, long, short, or byte).</returns>
        public static bool IsNum (Object o)
        {
            // Only these boxed types count. decimal, sbyte and the unsigned types return false, as
            // does a numeric string such as "12".
            return o is double || o is float || o is int || o is long
                    || o is short || o is byte;
        }

        /// <summary>
        /// Checks if the passed object is an integer.
        /// </summary>
        /// <param name="o">The object to check.</param>
        /// <returns><c>true</c> if the object is an integer; <c>false</c>
        /// otherwise.</returns>
        public static bool IsInt (Object o)
        {
            // Unsigned types and sbyte return false.
            return o is int || o is long || o is short || o is byte;
        }

        /// <summary>
        /// Checks to see if the passed object is a floating point number of
        /// any size.
        /// </summary>
        /// <param name="o">The object to check.</param>
        /// <returns><c>true</c> if the object is a float or double; <c>false</c>
        /// otherwise.</returns>
        public static bool IsFloatPoint (Object o)
        {
            return o is double || o is float;
        }

        /// <summary>
        /// decimal is checked only here; IsNum and IsFloatPoint both return false for it.
        /// </summary>
        public static bool IsDecimal (Object o)
        {
            return o is decimal;
        }

        /// <summary>
        /// A digit's value is its index in this string, so bases up to 36 are covered.
        /// </summary>
        static string m_chToNum = "0123456789abcdefghijklmnopqrstuvwxyz";
        /// <summary>
        /// Convert the passed string in a base to a number in base 10.
        /// </summary>
        /// <remarks>
        /// This may not work right as expected on very large numbers.
        /// </remarks>
        /// <param name="num">The number to convert.</param>
        /// <param name="fromBase">The base of the number.</param>
        /// <returns>The base-10 number as a double.</returns>
        public static double ConvertToBase10 (string num, int fromBase)
        {
            int pos = 0;
            double dm = 0;
            // Lower-casing makes "1F" and "1f" give the same value.
            num = num.ToLower ();
            // The rightmost character has weight fromBase^0. For example, ("1f", 16) gives 1*16 +
            // 15 = 31. Because the sum is a double, results past 2^53 lose precision.
            for (int ii = num.Length - 1; ii >= 0; ii--, pos++) {
                char ch = num[ii];
                int digit = m_chToNum.IndexOf (ch);
                double pm = Math.Pow (fromBase, pos);
                dm = digit * pm + dm;
            }
            return dm;
        }

        /// <summary>
        /// Checks to see if the passed string has an international
        /// designator.
        /// </summary>
        /// <param name="phNo">The number to check.</param>
        /// <returns><c>true</c> if the number has an international code.</returns>
        public static bool phHasIntlDesignator (string phNo)
        {
            if (phNo == null) return false;
            // Leading and trailing spaces are ignored. The accepted prefixes are "+", "00" and
            // "011", so "+44" and "0044" both give true.
            phNo = phNo.Trim ();
            if (phNo.Length < 1)
                return false;
            if (phNo.StartsWith ("+")) return true;
            if (phNo.Length < 2)
                return false;
            if (phNo.StartsWith ("00")) return true;
            if (phNo.Length < 3)
                return false;
            return phNo.StartsWith ("011");
        }

        /// <summary>
        /// Checks to see if the passed phone number has an extension.
        /// </summary>
        /// <param name="phNo">The phone number ot check.</param>
        /// <returns><c>true</c> if the number has an extension.</returns>
        public static bool phHasExtnDesignator (string phNo)
        {
            if (phNo == null || phNo.Length < 2)
                return false;
            char cm = ' ';
            bool more = true;
            int ii;
            // Walks back over trailing digits and whitespace. The loop stops one step past the
            // first other character, which is left in cm.
            for (ii = phNo.Length - 1; (ii >= 0) && more; ii--) {
                cm = phNo[ii];
                more = char.IsWhiteSpace(cm) || char.IsNumber(cm);
            }
            // ii is -1 when every character was a digit or space. It is also -1 when the first
            // other character sat at position 0, so a designator at the very start is not counted.
            // "123 x45" gives true, and "123 ext 5" gives false because 't' ends the scan.
            return ii >= 0 && ( (cm == 'x') || (cm == 'X') || (cm == '#'));
        }

        public static bool phMatchIntlCode (string code)
        {
            // Null or empty input is false.
            if (code == null || code.Length < 1)
                return false;
            // The first digit picks the table, so every code in PH_COUNTRYCODE_n must start with
            // n. The match is against a whole code: "44" is true, while "4412", "+44" and "044"
            // are false.
            char first = code[0];
            if (first=='1')
                return matchMap (code,PH_COUNTRYCODE_1);
            else if (first=='2')
                return matchMap (code,PH_COUNTRYCODE_2);
            else if (first=='3')
                return matchMap (code,PH_COUNTRYCODE_3);
            else if (first=='4')
                return matchMap (code,PH_COUNTRYCODE_4);
            else if (first=='5')
                return matchMap (code,PH_COUNTRYCODE_5);
            else if (first=='6')
                return matchMap (code,PH_COUNTRYCODE_6);
            else if (first=='7')
                return matchMap (code,PH_COUNTRYCODE_7);
            else if (first=='8')
                return matchMap (code,PH_COUNTRYCODE_8);
            else if (first=='9')
                return matchMap (code,PH_COUNTRYCODE_9);
            return false;
        }

        /// <summary>
        /// Only column 0 of each row is compared, in full and case-sensitively. The search stops at
        /// the first hit, so repeated codes do no harm.
        /// </summary>
        private static bool matchMap (string code, string[][] map)
        {
            for (int ii=0; ii < map.Length; ii++) {
                if (map[ii][0].Equals(code))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Takes the passed phone number and converts it into a list of
        /// numeric strings, with each entry being the numbers between
        /// white spaces and other symbols other than acceptable numeric
        /// values 0-9.  All white space and other delimiters are removed.
        /// </summary>
        /// <param name="phNo">The phone number string.</param>
        /// <returns>A list of the numeric components of the passed
        /// phone number.</returns>
        public static ArrayList phSplit (string phNo)
        {
            StringBuilder sbm = null;
            char cm;
            bool inWord = false;
            ArrayList al = new ArrayList();
            // phNo must not be null. Char.IsNumber also accepts numeric characters outside 0-9,
            // such as digits of other scripts. For example, "(555) 123-4567" gives "555", "123",
            // "4567", and empty input gives an empty list.
            for (int ii = 0; ii < phNo.Length; ii++) {
                cm = phNo[ii];
                if (Char.IsNumber (cm)) {
                    if (!inWord) {
                        sbm = new StringBuilder();
                        inWord = true;
                    }
                    sbm.Append (cm);
                } else {
                    if (inWord) {
                        al.Add (sbm.ToString());
                        inWord = false;
                    }
                }
            }
            // A run that reaches the end of the string has no delimiter after it, so it is added
            // here.
            if (inWord) {
                al.Add (sbm.ToString());
            }
            return al;
        }
        #endregion String utilities

        #region Jobstream utilities

        /// <summary>
        /// Converts a DateTime into a Unix timestamp (seconds since the
        /// UTC epoch).
        /// </summary>
        /// <param name="value">The date and time to convert.</param>
        /// <returns>The number of seconds since 1970-01-01 UTC.</returns>
        public static int ToUnixTimestamp(this DateTime value)
        {
            // ToUniversalTime treats a value of Unspecified kind as local time. Fractional seconds
            // are dropped toward zero, and the result must fit in an int.
            return (int)value.ToUniversalTime().Subtract(UnixEpochStart).TotalSeconds;
        }

		/// <summary>
		/// Unix Epoch start should be UTC based.
		/// </summary>
		private static DateTime UnixEpochStart = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Converts UnixTimeStamp (relative to UTC) to a DateTime in UTC.
		/// </summary>
		/// <returns>The date and time, or the default DateTime if out of range.</returns>
		/// <param name="seconds">Seconds.</param>
		public static DateTime UnixTimeStampToDateTime (long seconds)
		{
			// AddSeconds throws when the result falls outside DateTime's range. That case returns
			// new DateTime(), year 1 with Kind Unspecified, instead of throwing.
			try {
				// returns in a DateTimeKind.UTC
				return UnixEpochStart.AddSeconds (seconds);
			} catch (ArgumentOutOfRangeException) {
				return new DateTime ();
			}
		}

        #endregion Jobstream utilities

        #region filename utilities

        /// <summary>
        /// Takes a filename that is built by concatenating "old" name with " || " and "new" name
        /// and returns a list of the new names. This is used for processing MSW distribution copy
        /// files.
        /// </summary>
        /// <param name="s">The concatenated filename.</param>
        /// <returns>The new names as an <c>ArrayList</c>.</returns>
        public static ArrayList splitFiles (string s)
        {
            int ind;
            ArrayList al = new ArrayList();
            if (s != null && ! s.Equals ("")) {
                // The separator is exactly space, two bars, space, which is why 4 characters are
                // skipped. Every piece is returned, the first one included: "a || b || c" gives a,
                // b, c. A trailing separator leaves an empty last entry, and null or "" gives an
                // empty list.
                while ( (ind = s.IndexOf (" || ") ) != -1) {
                    al.Add (s.Substring (0, ind) );
                    s = s.Substring (ind + 4);
                }
                al.Add (s);
            }
            return al;
        }

        #endregion filename utilities

        #region File utilities

        /// <summary>
        /// Copies a file from source to target with checks for conditions on the system and for
        /// handling (some) errors.
        /// </summary>
        /// <param name="sourceFilePath">The source file path.</param>
        /// <param name="targFilePath">The targ file path.</param>
        public static void copyFile (string sourceFilePath, string targFilePath)
        {
            string dirname;
            try {
                if (!File.Exists (sourceFilePath)) {
                    throw new DBRowException (MVErrors.SYS_IO_COPY_NOSRC, sourceFilePath);
                }
                dirname = Path.GetDirectoryName (targFilePath);
                // The target folder is created, with any missing parents, before the copy.
                if (!Directory.Exists (dirname))
                    Directory.CreateDirectory (dirname);
                // File.Copy does not overwrite, so an existing target raises IOException and is
                // reported as SYS_IO_COPY.
                File.Copy (sourceFilePath, targFilePath);
            } catch (DirectoryNotFoundException) {
                // This clause must come before the IOException one, because
                // DirectoryNotFoundException derives from IOException.
                throw new DBRowException (MVErrors.SYS_IO_COPY_DIRNOTFOUND, sourceFilePath, targFilePath);
            } catch (IOException ex) {
                throw new DBRowException (MVErrors.SYS_IO_COPY, ex.Message, sourceFilePath, targFilePath);
            } catch (UnauthorizedAccessException ex) {
                throw new DBRowException (MVErrors.SYS_IO_COPYPERM, ex.Message, sourceFilePath, targFilePath);
            } catch (Exception ex) {
                // A DBRowException that reaches this clause is passed on instead of being wrapped
                // as a system error.
                if (ex is DBRowException)
                    throw (DBRowException) ex;
                string msg = "Type: " + ex.GetType ().FullName + "  Msg: " + ex.Message;
                throw new DBRowException (MVErrors.SYS_IO_COPYSYSERR, msg, sourceFilePath, targFilePath);
            }
        }

        /// <summary>
        /// Writes an array of bytes to the passed file name.
        /// </summary>
        /// <param name="fileName">The filename to create.</param>
        /// <param name="contents">The contents to write as an array of bytes.</param>
        public static void writeFile (string fileName, byte[] contents)
        {
            try {
                // CreateNew fails if the file already exists. Every failure, this one included, is
                // reported with the exception message only, not the file name.
                FileStream fsm = new FileStream (fileName, FileMode.CreateNew);
                BinaryWriter bw = new BinaryWriter (fsm);
                bw.Write (contents);
                // Closing the writer also closes the stream, so the second Close has no further
                // effect.
                bw.Close ();
                fsm.Close ();
            } catch (Exception ex) {
                throw new DBRowException (MVErrors.ERRORINFILEWRITE, ex.Message);
            }
        }

        /// <summary>
        /// Writes the string contents to the specified file.  The file will be in
        /// UTF-8 encoding.
        /// </summary>
        /// <param name="data">The data to write.</param>
        /// <param name="targFileName">The file to write into.  If the file exists,
        /// it will be overwritten.</param>
        public static void writeTextFile (string data, string targFileName)
        {
            try {
                // CreateText overwrites an existing file and writes UTF-8 without a byte order
                // mark. Only IOException is wrapped; others, such as UnauthorizedAccessException,
                // pass through unchanged.
                StreamWriter sw = File.CreateText (targFileName);
                sw.Write (data);
                sw.Close ();
            } catch (IOException ie) {
                throw new DBRowException (MVErrors.SYS_IO_WRITESTREAM, ie.Message, targFileName);
            }
        }
        #endregion File utilities
        #region Phone classification codes
        // E.164 numbering plan
        public static readonly string[][] PH_COUNTRYCODE_1 = new String[][] { // total in "1" is 22
            new String[] {"1876", "Jamaica"},
            new String[] {"1869", "Nevis"},
            new String[] {"1868", "Trinidad & Tobago"},
            new String[] {"1809", "Dominica"},
            new String[] {"1809", "Dominican Republic"},
            new String[] {"1809", "Grenada"},
            new String[] {"1809", "St. Christopher"},
            new String[] {"1809", "St. Vincent"},
            new String[] {"1809", "Virgin Isles (UK)"},
            new String[] {"1787", "Puerto Rico"},
            new String[] {"1758", "St. Lucia"},
            new String[] {"1664", "Montserrat"},
            new String[] {"1649", "Turks & Caicos Islands"},
            new String[] {"1441", "Bermuda"},
            new String[] {"1345", "Cayman Islands"},
            new String[] {"1340", "Virgin Isles (US)"},
            new String[] {"1268", "Antigua and Barbuda"},
            new String[] {"1264", "Anguilla"},
            new String[] {"1246", "Barbados"},
            new String[] {"1242", "Bahamas"},
            new String[] {"1", "Canada"},
            new String[] {"1", "USA"}
        };// end of "1"

        /// <summary>
        /// Rows are {code, label}, and matchMap reads only the code, so neither row order nor
        /// repeated codes change a result.
        /// </summary>
        public static readonly string[][] PH_COUNTRYCODE_2 = new String[][] { // total in "2" is 46
            new String[] {"299", "Greenland"},
            new String[] {"298", "Faroe Islands"},
            new String[] {"297", "Aruba"},
            new String[] {"27", "South Africa"},
            new String[] {"268", "Swaziland"},
            new String[] {"267", "Botswana"},
            new String[] {"266", "Lesotho"},
            new String[] {"265", "Malawi"},
            new String[] {"264", "Namibia"},
            new String[] {"263", "Zimbabwe"},
            new String[] {"262", "Reunion"},
            new String[] {"261", "Madagascar"},
            new String[] {"260", "Zambia"},
            new String[] {"257", "Burundi"},
            new String[] {"256", "Uganda"},
            new String[] {"255", "Tanzania"},
            new String[] {"254", "Kenya"},
            new String[] {"253", "Djibouti"},
            new String[] {"252", "Somalia"},
            new String[] {"251", "Ethiopia"},
            new String[] {"250", "Rwanda"},
            new String[] {"249", "Sudan"},
            new String[] {"248", "Seychelles"},
            new String[] {"247", "Ascension Island"},
            new String[] {"244", "Angola"},
            new String[] {"243", "Congo, Democratic Republic of"},
            new String[] {"242", "Congo"},
            new String[] {"241", "Gabon"},
            new String[] {"237", "Cameroon"},
            new String[] {"234", "Nigeria"},
            new String[] {"232", "Sierra Leone"},
            new String[] {"230", "Mauritius"},
            new String[] {"230", "Rodriguez Islands"},
            new String[] {"228", "Togo"},
            new String[] {"227", "Niger"},
            new String[] {"225", "Cote d'Ivoire"},
            new String[] {"224", "Guinea"},
            new String[] {"223", "Mali"},
            new String[] {"222", "Mauritania"},
            new String[] {"221", "Senegal"},
            new String[] {"220", "Gambia"},
            new String[] {"218", "Libya"},
            new String[] {"216", "Tunisia"},
            new String[] {"213", "Algeria"},
            new String[] {"212", "Morocco"},
            new String[] {"20", "Egypt"}
        };// end of "2"

        /// <summary>
        /// A longer code such as "35191" matches only when passed in full. "351" matches on its
        /// own.
        /// </summary>
        public static readonly string[][] PH_COUNTRYCODE_3 = new String[][] { // total in "3" is 30
            new String[] {"39", "Italy"},
            new String[] {"39", "Vatican City"},
            new String[] {"389", "Macedonia"},
            new String[] {"387", "Bosnia-Herzegovina"},
            new String[] {"385", "Croatia"},
            new String[] {"381", "Serbia"},
            new String[] {"378", "San Marino"},
            new String[] {"377", "Monaco"},
            new String[] {"376", "Andorra"},
            new String[] {"36", "Hungary"},
            new String[] {"359", "Bulgaria"},
            new String[] {"358", "Finland"},
            new String[] {"357", "Cyprus"},
            new String[] {"356", "Malta"},
            new String[] {"354", "Iceland"},
            new String[] {"353", "Irish Republic"},
            new String[] {"352", "Luxembourg"},
            new String[] {"35191", "Madeira"},
            new String[] {"351", "Azores"},
            new String[] {"351", "Portugal"},
            new String[] {"350", "Gibraltar"},
            new String[] {"34", "Canary Islands"},
            new String[] {"34", "Ibiza"},
            new String[] {"34", "Majorca"},
            new String[] {"34", "Minorca"},
            new String[] {"34", "Spain"},
            new String[] {"33", "France"},
            new String[] {"32", "Belgium"},
            new String[] {"31", "Netherlands"},
            new String[] {"30", "Greece"}
        };// end of "3"

        public static readonly string[][] PH_COUNTRYCODE_4 = new String[][] { // total in "4" is 11
            new String[] {"49", "Germany"},
            new String[] {"48", "Poland"},
            new String[] {"47", "Norway"},
            new String[] {"46", "Sweden"},
            new String[] {"45", "Demnark"},
            new String[] {"44", "United Kingdam"},
            new String[] {"43", "Austria"},
            new String[] {"42", "Czech Republic"},
            new String[] {"4175", "Liechtenstein"},
            new String[] {"41", "Switzerland"},
            new String[] {"40", "Romania"}
        };// end of "4"

        public static readonly string[][] PH_COUNTRYCODE_5 = new String[][] { // total in "5" is 28
            new String[] {"599", "Antilles (Netherlands)"},
            new String[] {"598", "Uruguay"},
            new String[] {"597", "Surinam"},
            new String[] {"596", "Martinique"},
            new String[] {"595", "Paraguay"},
            new String[] {"594", "French Guiana"},
            new String[] {"593", "Ecuador"},
            new String[] {"592", "Guyana"},
            new String[] {"591", "Bolivia"},
            new String[] {"590", "Guadeloupe"},
            new String[] {"58", "Venezuela"},
            new String[] {"57", "Colombia"},
            new String[] {"56", "Chile"},
            new String[] {"55", "Brazil"},
            new String[] {"54", "Argentina"},
            new String[] {"53", "Cuba"},
            new String[] {"52", "Mexico"},
            new String[] {"51", "Peru"},
            new String[] {"509", "Haiti"},
            new String[] {"508", "St. Pierre & Miquelon"},
            new String[] {"507", "Panama"},
            new String[] {"506", "Costa Rica"},
            new String[] {"505", "Nicaragua"},
            new String[] {"504", "Honduras"},
            new String[] {"503", "El Salvador"},
            new String[] {"502", "Guatemala"},
            new String[] {"501", "Belize"},
            new String[] {"500", "Falkland Islands"}
        };// end of "5"

        public static readonly string[][] PH_COUNTRYCODE_6 = new String[][] { // total in "6" is 25
            new String[] {"691", "Micronesia"},
            new String[] {"689", "French Polynesia"},
            new String[] {"687", "New Caledonia"},
            new String[] {"686", "Kiribati"},
            new String[] {"685", "Samoa (Western)"},
            new String[] {"684", "Samoa (US)"},
            new String[] {"683", "Nive Island"},
            new String[] {"682", "Cook Islands"},
            new String[] {"679", "Fiji"},
            new String[] {"678", "Vanuatu"},
            new String[] {"677", "Solomon Islands"},
            new String[] {"676", "Tonga"},
            new String[] {"675", "Papua New Guinea"},
            new String[] {"674", "Nauru"},
            new String[] {"673", "Brunei"},
            new String[] {"672", "Norfolk Island"},
            new String[] {"671", "Guam"},
            new String[] {"670", "Mariana Island"},
            new String[] {"66", "Thailand"},
            new String[] {"65", "Singapore"},
            new String[] {"64", "New Zealand"},
            new String[] {"63", "Philippines"},
            new String[] {"62", "Indonesia"},
            new String[] {"61", "Australia"},
            new String[] {"60", "Malaysia"}
        };// end of "6"

        /// <summary>
        /// With one row, "7" is the only code starting with 7 that returns true.
        /// </summary>
        public static readonly string[][] PH_COUNTRYCODE_7 = new String[][] { // total in "7" is 1
            new String[] {"7", "CIS"}
        };// end of "7"

        public static readonly string[][] PH_COUNTRYCODE_8 = new String[][] { // total in "8" is 9
            new String[] {"886", "Taiwan"},
            new String[] {"880", "Bangladesh"},
            new String[] {"86", "China"},
            new String[] {"855", "Cambodia"},
            new String[] {"853", "Macau"},
            new String[] {"852", "Hong Kong"},
            new String[] {"84", "Vietnam"},
            new String[] {"82", "Korea, Republic of (South)"},
            new String[] {"81", "Japan"}
        };// end of "8"

        public static readonly string[][] PH_COUNTRYCODE_9 = new String[][] { // total in "9" is 19
            new String[] {"980", "Maldives"},
            new String[] {"98", "Iran"},
            new String[] {"977", "Nepal"},
            new String[] {"974", "Qatar"},
            new String[] {"973", "Bahrain"},
            new String[] {"972", "Israel"},
            new String[] {"971", "United Arab Emirates"},
            new String[] {"968", "Oman"},
            new String[] {"967", "Yemen Arab Republic"},
            new String[] {"966", "Saudi Arabia"},
            new String[] {"965", "Kuwait"},
            new String[] {"964", "Iraq"},
            new String[] {"963", "Syria"},
            new String[] {"962", "Jordan"},
            new String[] {"95", "Union of Myanmar"},
            new String[] {"94", "Sri Lanka"},
            new String[] {"92", "Pakistan"},
            new String[] {"91", "India"},
            new String[] {"90", "Turkey"}
        };// end of "9"

        #endregion Phone classification codes
    }
}

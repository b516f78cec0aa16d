using System;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Net.Http;


using com.peltatec.inaport.license;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.config;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.parser.sfdcpoc;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.processing;
using com.peltatec.inaport.names;
using com.peltatec.inaport.fieldmaps;
using com.peltatec.inaport.email;
using com.peltatec.inaport.shared;
using com.peltatec.inaport.messaging;
using com.peltatec.inaport.fs;
using com.peltatec.inaport.infr;
using com.peltatec.inaport.slx.EmailClient;

using com.peltatec.utils;

using Nito.AsyncEx;
using Newtonsoft.Json;

using log4net;

namespace com.peltatec.inaport.parser {
	public partial class Funcs {
		public static ILog dlog = LogManager.GetLogger("debugLog");
		
		private static readonly Hashtable allFuncs = new Hashtable();
		private static readonly SortArrayList categories = new SortArrayList (false);
	
	private static int recNo;
	
		private static Tables tbl;
	private static SortedList sessVars;
	private static SortedList recVars;
	
	private static int recSplitCounter;
	
		private static ConnectorBase sourceConnector;
		private static ConnectorBase targConnector;
		private static Dictionary <string, ConnectorBase> m_conList;
		private static bool m_uiActive;
		private static bool m_isLicPro;
		private static IPRun_Profile m_runProfile;
		private static NumberFormatInfo m_InvNumFmtInfo;
		private static DateTimeFormatInfo m_InvDateFmtInfo;
		private static Calendar m_InvCalendar;
		private static NumberFormatInfo m_CurNumFmtInfo;
		private static DateTimeFormatInfo m_CurDateFmtInfo;
		private static Calendar m_CurCalendar;

		private static readonly Func doAll;
		private static readonly Func exec;
		private static readonly Func execasync;
		private static readonly Func waitfor;
		private static readonly Func stop;
		private static readonly Func sleep;
		private static readonly Func movefile;
		private static readonly Func copyfile;
		private static readonly Func deletefile;
		private static readonly Func readfile;
		private static readonly Func fileexists;
		private static readonly Func writefile;
		private static readonly Func writebinfile;
		private static readonly Func mime_parse;
		private static readonly Func mime_files;
		private static readonly Func mime_hdr;
		private static readonly Func mime_body;
		private static readonly Func mime_subject;
		private static readonly Func mime_to;
		private static readonly Func mime_from;
		private static readonly Func mime_cc;
		private static readonly Func mime_bcc;
		private static readonly Func mime_ishtml;
		private static readonly Func sendEmail;
		private static readonly Func find;
		private static readonly Func findall;
		private static readonly Func findWord;
		private static readonly Func findLine;
		private static readonly Func matches;
		private static readonly Func contains;
		private static readonly Func replace;
		private static readonly Func strtran;
		private static readonly Func textMap;
		private static readonly Func prefix;
		private static readonly Func suffix;
		private static readonly Func midName;
		private static readonly Func fname;
		private static readonly Func lname;
		private static string LASTNAMEPREFIXES;
		private static readonly Func snip;
		private static readonly Func snipNo;
		private static readonly Func wordFunc;
		private static readonly Func fmapXact;
		private static readonly Func fmapRegex;
		private static readonly Func fmapReplace;
		private static readonly Func slxUserMapOwner;
		private static readonly Func slxUserMapAcnt;
		private static readonly Func userMapId;
		private static readonly Func userMapName;
		private static readonly Func userMap;
		private static readonly Func userMapList;
		private static readonly Func htmlencode;
		private static readonly Func htmldecode;
		private static readonly Func strtobase64;
		private static readonly Func base64tostr;
		private static readonly Func base64tobin;
		private static readonly Func byte2str;
		private static readonly Func bin2base64;
		private static readonly Func file2base64;
		private static readonly Func trim;
		private static readonly Func alltrim;
		private static readonly Func ltrim;
		private static readonly Func rtrim;
		private static readonly Func left;
		private static readonly Func right;
		private static readonly Func mid;
		private static readonly Func padl;
		private static readonly Func padr;
		private static readonly Func pad;
		private static readonly Func ucase;
		private static readonly Func upper;
		private static readonly Func lcase;
		private static readonly Func lower;
		private static readonly Func pcase;
		private static readonly Func proper;
		private static readonly Func pcaseFix;
		private static readonly Func substr;
		private static readonly Func hexstrFunc;
		private static readonly Func unhexstrFunc;
		private static readonly Func hexstrfmt;
		private static readonly Func length;
		private static readonly Func lenFunc;
		private static readonly Func chr;
		private static readonly Func asc;
		private static readonly Func at;
		private static readonly Func atany;
		private static readonly Func rat;
		private static readonly Func ltrimpad;
		private static readonly Func safestr;
		private static readonly Func striphtml;
		private static readonly Func striprtf;
		private static readonly Func stripphno;
		private static readonly Func usphfmt;
		private static readonly Func parseph;
		private static readonly Func iif;
		private static readonly Func isBlank;
		private static readonly Func notBlank;
		private static readonly Func isNull;
		private static readonly Func isNum;
		private static readonly Func isText;
		private static readonly Func inUI;
		private static readonly Func norm;
		private static readonly Func normfast;
		private static readonly Func normcomp;
		private static readonly Func soundex;
		private static readonly Func soundexeach;
		private static readonly Func refsoundex;
		private static readonly Func refsoundexeach;
		private static readonly Func metaphone;
		private static readonly Func metaphonecomb;
		private static readonly Func periodFunc;
		private static readonly Func dateFunc;
		private static readonly Func nowFunc;
		private static readonly Func nowstr;
		private static readonly Func nowutc;
		private static readonly Func d2utc;
		private static readonly Func nowstrutc;
		private static readonly Func dtos;
		private static readonly Func d2s;
		private static readonly Func s2d;
		private static readonly Func unix2date;
		private static readonly Func date2unix;
		private static readonly Func wkday;
		private static readonly Func dow;
		private static readonly Func dom;
		private static readonly Func doy;
		private static readonly Func woy;
		private static readonly Func moy;
		private static readonly Func day;
		private static readonly Func year;
		private static readonly Func month;
		private static readonly Func dtoc;
		private static readonly Func ctod;
		private static readonly Func stod;
		private static readonly Func loc_stod;
		private static readonly Func loc_stodutc;
		private static readonly Func dateaddmins;
		private static readonly Func sum;
		private static readonly Func mod;
		private static readonly Func ntos;
		private static readonly Func n2s;
		private static readonly Func s2int;
		private static readonly Func s2n;
		private static readonly Func ston;
		private static readonly Func val;
		private static readonly Func min;
		private static readonly Func max;
		private static readonly Func ceiling;
		private static readonly Func floorFunc;
		private static readonly Func intValFunc;
		private static readonly Func random;
		private static readonly Func decimaltodouble;
		private static readonly Func numbertodecimal;
		private static readonly Func decimaltostring;
		private static readonly Func stringtodecimal;
		private static readonly Func adddecimal;
		private static readonly Func subdecimal;
		private static readonly Func muldecimal;
		private static readonly Func divdecimal;
		private static readonly Func sdquery;
		private static readonly Func sdquerycache;
		private static readonly Func sdInsert;
		private static readonly Func sdUpdate;
		private static readonly Func dbLookup;
		private static readonly Func dbSelect;
		private static readonly Func dbSelectp;
		private static readonly Func dbSelectAll;
		private static readonly Func dbSelectCache;
		private static readonly Func dbexecsp;
		private static readonly Func dbexecspres;
		private static readonly Func param;
		private static readonly Func dbInsert;
		private static readonly Func dbInsertp;
		private static readonly Func dbUpdate;
		private static readonly Func dbUpdatep;
		private static readonly Func cache;
		private static readonly Func rrnext;
		private static readonly Func arcount;
		private static readonly Func arlookup;
		private static readonly Func arlookupmult;
		private static readonly Func arlookupall;
		private static readonly Func arfind;
		private static readonly Func setACCPACPrimeContact;
		private static readonly Func setACCPACUser;
		private static readonly Func setCRMUserByName;
		private static readonly Func setCRMUserById;
		private static readonly Func setCRMTerritory;
		private static readonly Func getCRMTerritoryID;
		private static readonly Func msSetOwner;
		private static readonly Func msGetUserID;
		private static readonly Func msPrimContact;
		private static readonly Func msGetTerritoryID;
		private static readonly Func msLookupId;
		private static readonly Func msSendEmail;
		private static readonly Func slxExecSQL;
		private static readonly Func setGlobId;
		private static readonly Func slxSetOwner;
		private static readonly Func slxSetAcntMgr;
		private static readonly Func slxGetTableId;
		private static readonly Func slxGetAcntMgr;
		private static readonly Func slxGetOwner;
		private static readonly Func slxGetPickId;
		private static readonly Func slxGetPickText;
		private static readonly Func slxGetLeadSourceID;
		private static readonly Func slxGetCompetitorID;
		private static readonly Func slxGetContactID;
		private static readonly Func slxGetProductID;
		private static readonly Func hsGetOwnerId;
		private static readonly Func actSetOwner;
		private static readonly Func sfEntFromID;
		private static readonly Func sfGetUserId;
		private static readonly Func gmdateFunc;
		private static readonly Func gmduration;
		private static readonly Func calcol;
		private static readonly Func addToGrp;
		private static readonly Func clearGrpFunc;
		private static readonly Func makeGrp;
		private static readonly Func removeGrp;
		private static readonly Func removeFromGrp;
		private static readonly Func recSplitGMNote;
		private static readonly Func getGMNote;
		private static readonly Func getGMNoteDate;
		private static readonly Func noteHdr;
		private static readonly Func repNote;
		private static readonly Func createon;
		private static readonly Func attachAP;
		private static readonly Func pk;
		private static readonly Func parentpk;
		private static readonly Func isNoMatch;
		private static readonly Func isSingleMatch;
		private static readonly Func isMultipleMatch;
		private static readonly Func wasInserted;
		private static readonly Func wasUpdated;
		private static readonly Func wasDeleted;
		private static readonly Func wasNotModified;
		private static readonly Func wasDataError;
		private static readonly Func matchResult;
		private static readonly Func log;
		private static readonly Func logger;
		private static readonly Func crlf;
		private static readonly Func recSplit;
		private static readonly Func skipFld;
		private static readonly Func addlinkeddoc;
		private static readonly Func exists;
		private static readonly Func recno;
		private static readonly Func flushglovar;
		private static readonly Func glostr;
		private static readonly Func glonum;
		private static readonly Func glodate;
		private static readonly Func globool;
		private static readonly Func sesstr;
		private static readonly Func sesnum;
		private static readonly Func sessum;
		private static readonly Func sesdate;
		private static readonly Func sesbool;
		private static readonly Func recnum;
		private static readonly Func recdate;
		private static readonly Func recstr;
		private static readonly Func recbool;
		private static readonly Func counter;
		public static readonly Func[] funcs;

		/// <summary>
		/// Created on first use. startSession and endSession reset it to null.
		/// </summary>
		public static System.Collections.Generic.Dictionary <string, ConnectorBase> ConList {
			get {
				if (m_conList == null) {
					m_conList = new System.Collections.Generic.Dictionary <string, ConnectorBase>();
				}
				return m_conList;
			}
	}
	    /// <summary>
	    /// Resolves "S" and "T" (any case) to the session's source and target connectors. Any other
	    /// name is looked up in ConList first, and then in the connector library. A new connector
	    /// is cached and opened for reading, so later calls reuse it until endSession closes it. An
	    /// unknown name throws error 2602.
	    /// </summary>
	    private static ConnectorBase GetConnector (string conName, string callingMethod) {
	        if (conName.Equals("S", StringComparison.OrdinalIgnoreCase)) {
	            return sourceConnector;
	        }
	        if (conName.Equals("T", StringComparison.OrdinalIgnoreCase)) {
	            return targConnector;
	        }
	        if (ConList.ContainsKey(conName)) {
	            return ConList[conName];
	        }
	        ConnectorBase aConn = IPConfigData.getIPConfigData().getConnectorLibrary().getConnector(conName);
			if (aConn == null) {
				throw new DBRowException(2602, new object[]{conName, callingMethod});
			}
			ConList.Add(conName, aConn);
			aConn.initConForRead();
            return aConn;
	    }
		/// <summary>
		/// Must run before each run. It resets the record number and session variables and clears
		/// the cached connectors.
		/// </summary>
		public static void startSession (ConnectorBase sourceConnector,
                                                 ConnectorBase targConnector,
                                                 bool uiActive,
                                                 IPRun_Profile runProfile) {
			recNo = 0;
			tbl  = IPConfigData.getIPConfigData().getTables();
			sessVars    = new SortedList();

			Funcs.sourceConnector = sourceConnector;
			Funcs.targConnector = targConnector;
			m_uiActive  = uiActive;
			m_isLicPro = IPLicenseMgr.getLicenseMgr(null).isLicPro();
			m_conList = null;
		    m_runProfile = runProfile;
		}
		/// <summary>
		/// Closes every connector that GetConnector opened, and persists the configuration only if
		/// startSession loaded the tables.
		/// </summary>
		public static void endSession (bool uiActive) {

	        m_uiActive = uiActive;
			sourceConnector = null;
			targConnector = null;

			if (m_conList != null) {
				foreach (ConnectorBase aConn in m_conList.Values) {
					aConn.close();
				}
				m_conList = null;
			}
			if (tbl != null) {
				IPConfigData.getIPConfigData().persistIPConfigData ();
			}
		}
		/// <summary>
		/// The target connector takes precedence over the source when both are of the requested
		/// kind.
		/// </summary>
		private static ConnectorSLXBase getSLXConnector(string caller) {
			if (targConnector is ConnectorSLXBase) {
				return (ConnectorSLXBase)targConnector;
			} else if (sourceConnector is ConnectorSLXBase) {
				return (ConnectorSLXBase)sourceConnector;
			} else {
				throw new MVException(2600, new Object[]{caller});
			}
		}
		private static ConnectorMSCRM getMSCRMConnector(string caller) {
			if (targConnector is ConnectorMSCRM) {
				return (ConnectorMSCRM)targConnector;
			} else if (sourceConnector is ConnectorMSCRM) {
				return (ConnectorMSCRM)sourceConnector;
			} else {
				throw new MVException(2604, new Object[]{caller});
			}
		}
		private static ConnectorSfdc getSFDCConnector(string caller) {
			if (targConnector is ConnectorSfdc) {
				return (ConnectorSfdc)targConnector;
			} else if (sourceConnector is ConnectorSfdc) {
				return (ConnectorSfdc)sourceConnector;
			} else {
				throw new MVException(2606, new Object[]{caller});
			}
		}
		private static ConnectorHubspot getHSConnector(string caller) {
			if (targConnector is ConnectorHubspot) {
				return (ConnectorHubspot)targConnector;
			}
			else if (sourceConnector is ConnectorHubspot) {
				return (ConnectorHubspot)sourceConnector;
			}
			else {
				throw new MVException(2606, new Object[]{caller});
			}
		}

		/// <summary>
		/// Starts each record with new record variables and raises recNo, so the first record after
		/// startSession is 1.
		/// </summary>
		public static void startRecord() {
			recVars = new SortedList();
			recNo++;
		}

		public static void resetRecSplit () {
			recSplitCounter = 1;
		}
		
		public static void incRecSplit () {
			recSplitCounter++;
		}

		/// <summary>
		/// Returns match number matchNo (counted from 1) of pattern in source. A matchNo of 0 or
		/// below -1 returns the last match. -1 returns every match joined by sep. A number past the
		/// match count, or no match at all, returns "". Example: source "a1b22c3" with pattern \d+
		/// gives "1" for 1, "3" for 0 and "1,22,3" for -1.
		/// </summary>
		private static string realFind (	string source,
							string pattern,
							int matchNo,
							string sep = ",") {
			Regex findre = IPRegexCache.getIPRegex().getRegex(pattern);
			// Values below -1 are folded into 0, so they also mean "last match".
			if (matchNo < -1) {
				matchNo = 0;
			}
			Match mtch;
			// The first match is read with a single Match call, so the full collection of matches
			// is only built for the other cases.
			if (matchNo == 1) {
				mtch = findre.Match (source);
			} else {
				MatchCollection mcl = findre.Matches(source);
				if (mcl.Count == 0) {
					mtch = null;
				} else if (matchNo == 0) {
					matchNo = mcl.Count;
					mtch = mcl[matchNo - 1];
				} else if (matchNo == -1) {
					StringBuilder sb = new StringBuilder ();
					bool first = true;

					foreach (Match m in mcl) {
						if (!first) {
							sb.Append (sep);
						}
						first = false;
						sb.Append (m.Value);
					}
					return sb.ToString ();
				} else if (matchNo <= mcl.Count) {
					mtch = mcl[matchNo - 1];
				} else {
					mtch = null;
				}
			}
			if (mtch == null) {
				return "";
			} else {
				return mtch.Value;
			}
		}
		
		/// <summary>
		/// Expects the argument count on top of the stack, then the arguments in reverse order: an
		/// optional maximum count, the replacement, the pattern and the source. A maximum of 0
		/// becomes -1, which Regex.Replace treats as "replace every match".
		/// </summary>
		private static string realReplace (	Stack stack
							,string myName) {
			int numArgs;
			string pattern;
			string replace;
			string source;
			int maxRepCount = -1;

			numArgs = Func.popInt (stack);
			// With 4 arguments the maximum is popped first, and the count is dropped to 3 so that
			// one arity check covers both forms.
			if (numArgs == 4) {
				numArgs -= 1;
				maxRepCount = Func.popInt (stack);
				if (maxRepCount == 0) {
					maxRepCount = -1;
				}
			}
			if (numArgs != 3) {
				throw new MVException (2500, new Object[] {myName, "3 or 4", numArgs});
			}
			replace = Func.popStr (stack);
			pattern = Func.popStr (stack);
			source  = Func.popStr (stack);

			return IPRegexCache.getIPRegex().getRegex(pattern).Replace(source, replace, maxRepCount);
		}
		
		private static string pads (int count, char chr) {
			StringBuilder sb = new StringBuilder(count);

			for (int n = 0; n < count; n++) {
				sb.Append (chr);
			}
			return sb.ToString();
		}
		
		/// <summary>
		/// Trims the source at both ends, then pads it with chrCount leading and blankCount
		/// trailing spaces. A blank result is returned as "" with no padding added. Example: source
		/// "  ab ", chrCount 2, blankCount 1 gives "  ab ". The stack holds blankCount above
		/// chrCount above the source, so the pops must stay in this order.
		/// </summary>
		private static string realTrim (	Stack stack
							,string myName) {
			int numArgs, blankCount, chrCount;
			string result = "";
			
			chrCount = 0;
			blankCount = 0;

			numArgs = Func.popInt (stack);
			// Each optional argument lowers numArgs as it is popped, so the check below only
			// passes when exactly the source string is left.
			if (numArgs == 3) {
				blankCount = Func.popInt (stack);
				numArgs -= 1;
			}
			if (numArgs == 2) {
				chrCount = Func.popInt (stack);
				numArgs -= 1;
			}
			if (numArgs != 1) {
				throw new MVException (2500, new Object[] {myName, "1, 2 or 3", numArgs});
			}
			result = Func.popStr (stack).Trim();
			
			if (String.IsNullOrEmpty(result)) {
				return "";
			} else {
				// pads returns "" for a zero or negative count, because its loop never runs.
				return pads (chrCount, ' ') + result + pads (blankCount, ' ');
			}
		}
		
		private static string realUcase (	Stack stack
							,string myName) {
			int numArgs = Func.popInt (stack);
			string source;

			if (numArgs != 1) {
				throw new MVException (2500, new Object[] {myName, "1", numArgs});
			}
			source = Func.popStr (stack);

			// if source is NULL_VALUE, return it
			if (source.Equals("NULL_VALUE", StringComparison.OrdinalIgnoreCase)) return source;
			
			return source.ToUpper();
		}

		private static string realLcase (	Stack stack
							,string myName) {
			int numArgs;
			string source = "";

			numArgs = Func.popInt (stack);
			if (numArgs != 1) {
				throw new MVException (2500, new Object[] {myName, "1", numArgs});
			}
			source = Func.popStr (stack);
			
			// if source is NULL_VALUE, return it
			if (source.Equals("NULL_VALUE", StringComparison.OrdinalIgnoreCase)) return source;
			
			return source.ToLower();
		}

		private static string realPcase(Stack stack, string myName)
        {
			int numArgs = Func.popInt (stack);
			if (numArgs != 1) {
				throw new MVException (2500, new Object[] {myName, "1", numArgs});
			}
			return IPRegexCache.ProperCase(Func.popStr(stack));
        }

		/// <summary>
		/// Returns the total length of all arguments. Example: "ab" and "cde" give 5. A count of
		/// zero is rejected.
		/// </summary>
		private static int realLength (	Stack stack
							,string myName) {
			int numArgs;
			string arg;
			int result = 0;

			numArgs = Func.popInt (stack);
			if (numArgs == 0) {
				throw new MVException (2500, new Object[] {myName, "at least one", numArgs});
			}
			while (numArgs > 0) {
				arg = Func.popStr (stack);
				result += arg.Length;
				numArgs -= 1;
			}
			return result;
		}
		
		/// <summary>
		/// Lowercases and trims the text, drops every character that is neither a letter, a digit
		/// nor whitespace, and collapses each whitespace run to its first character. Example: "
		/// Foo,  Bar-1 " gives "foo bar1". State 1 copies letters, digits and the first whitespace
		/// character. State 2 skips until the next letter or digit.
		/// </summary>
		private static string realNorm (string source) {
			if (source == null || source.Length < 1) {
				return "";
			}
			source = source.Trim().ToLower();
			
			int st = 1;
			int len = source.Length;
			
			StringBuilder sb = new StringBuilder (source);
			StringBuilder result = new StringBuilder (len);
			
			st = 1;
			for (int n = 0; n < len; n++) {
				char chr = sb[n];
				switch (st) {
					case 1:
						if (Char.IsLetterOrDigit (chr)) {
							result.Append (chr);
						} else if (Char.IsWhiteSpace (chr)) {
							result.Append (chr);
							st = 2;
						}
						break;
					case 2:
						if (Char.IsLetterOrDigit (chr)) {
							st = 1;
							result.Append (chr);
						}
						break;
				}
			}

			return result.ToString ();
		}

		/// <summary>
		/// Encodes each word separately and joins the codes with no separator. Words are split on
		/// spaces and '/', and empty entries are dropped. Example: "Rob Smith" gives "r163s530".
		/// </summary>
		private static string realSoundexComb (	string strToEncode, bool refinedFlag) {
			StringBuilder sb = new StringBuilder (strToEncode.Length);
			string[] splits = strToEncode.Split (new char[] {' ', '/'}, StringSplitOptions.RemoveEmptyEntries);

			foreach (string fieldText in splits) {
				if (refinedFlag) {
					sb.Append(realRefSoundex(fieldText));
				} else {
					sb.Append(realSoundex(fieldText));
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Classic four-character soundex. The first letter is kept as it is (lowercased), then up
		/// to three digit codes follow, and unused places stay '0'. Example: "Robert" gives "r163".
		/// An empty input gives "".
		/// </summary>
		private static string realSoundex (string strToSoundex) {
			int i, j, len;
			char lastEncoded, chr, encode;
			bool encodeFlag;
			StringBuilder source, result;
			
			if (strToSoundex.Equals("")) {
				result = new StringBuilder("");
			}
			else {
				source = new StringBuilder (strToSoundex.ToLower());
				len = source.Length;
				result = new StringBuilder ("0000");
				chr = source[0];
				encodeFlag = false;
				encode = ' ';
				lastEncoded = ' ';
				result[0] = chr;
				// i counts the code places filled so far (at most 4), and j walks the source.
				for (i = 1, j = 1; i < 4 && j < len; j++) {
					chr = source[j];
					switch (chr) {
						case 'b':
						case 'p':
						case 'f':
						case 'v':
							encodeFlag = true;
							encode = '1';
							break;
						case 'c':
						case 's':
						case 'k':
						case 'g':
						case 'j':
						case 'q':
						case 'x':
						case 'z':
							encodeFlag = true;
							encode = '2';
							break;
						case 'd':
						case 't':
							encodeFlag = true;
							encode = '3';
							break;
						case 'l':
							encodeFlag = true;
							encode = '4';
							break;
						case 'm':
						case 'n':
							encodeFlag = true;
							encode = '5';
							break;
						case 'r':
							encodeFlag = true;
							encode = '6';
							break;
					}
					// encodeFlag is never cleared, so vowels and other unlisted letters repeat the
					// previous code instead of separating two runs of the same code. Equal codes
					// next to each other are written once.
					if (encodeFlag && lastEncoded != encode) {
						result[i] = encode;
						lastEncoded = encode;
						++i;
					}
				}
			}
			return result.ToString();
		}

		/// <summary>
		/// Refined soundex. It uses the first letter and then one digit for each change of code,
		/// with no limit on length and no padding. Letters with no code are skipped and do not
		/// reset lastEncoded. Example: "Bob" gives "b1".
		/// </summary>
		private static string realRefSoundex (string strToSoundex) {
			int i, j, len;
			char lastEncoded = ' ', chr, encode = ' ';
			bool encodeFlag = false;
			StringBuilder source, result;
			
			if (strToSoundex.Equals("")) {
				result = new StringBuilder("");
			}
			else {
				source = new StringBuilder (strToSoundex.ToLower());
				len = source.Length;
				result = new StringBuilder (len);
				chr = source[0];
				result.Append(chr);
				for (i = 1, j = 1; j < len; j++) {
					chr = source[j];
					encodeFlag = true;
					switch (chr) {
						case 'b':
						case 'p':
							encode = '1';
							break;
						case 'f':
						case 'v':
							encode = '2';
							break;
						case 'c':
						case 's':
						case 'k':
							encode = '3';
							break;
						case 'g':
						case 'j':
							encode = '4';
							break;
						case 'q':
						case 'x':
						case 'z':
							encode = '5';
							break;
						case 'd':
						case 't':
							encode = '6';
							break;
						case 'l':
							encode = '7';
							break;
						case 'm':
						case 'n':
							encode = '8';
							break;
						case 'r':
							encode = '9';
							break;
					default:
						encodeFlag = false;
						break;
					}
					if (encodeFlag && lastEncoded != encode) {
						result.Append(encode);
						lastEncoded = encode;
						++i;
					}
				}
			}
			return result.ToString();
		}

		/// <summary>
		/// Metaphone-style code made of consonant letters, with '0' standing for "th". Vowels are
		/// kept only when they are the first character. c_term holds the previous character, so a
		/// letter repeated straight after itself is skipped. Lookahead reads source[i+1] and
		/// source[i+2] only after last_chr or a length check rules out running past the end.
		/// </summary>
		private static string realMetaphone (string strToEncode)
		{
			char chr, chr1, chr2;
			int i, result_length;
			char c_term = ' ';
			bool initial_term = true;
			bool last_chr = false;
			StringBuilder  source, result;
			
			source = new StringBuilder (strToEncode.ToLower());
			result = new StringBuilder (strToEncode.ToLower().Length + 10);

			for(i = 0 ; i < source.Length ; i++)
			{
				chr=source[i];

				switch (chr) {
					case 'f':
					case 'j':
					case 'l':
					case 'm':
					case 'n':
					case 'r':   /* Rule B */
						result.Append(chr);
						break;
					case 'a':
					case 'e':
					case 'i':
					case 'o':
					case 'u':   /* Rule A */
						if(initial_term) {
							result.Append(chr);
						}
						break;
					default:
						if(i == source.Length - 1) {
							last_chr = true;
						}
						if(chr != 'c' && chr != c_term) {
							switch(chr) {
								case 'b' :    /* Rule F */
									if(!last_chr) {
										result.Append(chr);
									}
									break;
								case 'd' :
									if(!last_chr) {
										chr1 = source[i+1];
										if(chr1 == 'g') {
											if(i != source.Length - 2) {
												chr2 = source[i+2];
												switch (chr2) {
													case 'e':
													case 'i':
													case 'y':
														result.Append('j');
														break;
													default:
														result.Append('t');
														break;
												}
											}
											else {
												result.Append('t');
											}
										}
										else {
											result.Append('t');
										}
									}
									else {
										result.Append('t');
									}
									break;
					    			case 'g' :
									if(!last_chr) {
										chr1 = source[i+1];
										switch (chr1) {
											case 'e':
											case 'i':
											case 'y':
												if(c_term != 'g')
												{
													result.Append('j');
													break;
												}
											goto default;
										default:
											if(chr1 != 'n' && chr1 != 'h') {
												result.Append('k');
											}
										break;
										}
									}
									else {
										result.Append('k');
									}
									break;
								case 'h' :
									if(!last_chr) {
										chr1 = source[i+1];
										if(chr1 != 'a' || chr1 != 'e' || chr1 != 'i' || chr1 != 'o' || chr1 != 'u') {
											switch (c_term) {
												case 'a':
												case 'e':
												case 'i':
												case 'o':
												case 'u':
													break;
												default :
													result.Append('h');
													break;
											}
										}
									}
									break;
								case 'k' :
									if(c_term != 'c') {
										result.Append('k');
									}
									break;
								case 'p' :
									if(!last_chr) {
										chr1 = source[i+1];
										if (chr1 == 'h') {
											result.Append('f');
										}
										else {
											result.Append('p');
										}
									}
									else {
										result.Append('p');
									}
									break;
								case 'q' :
									result.Append('k');
									break;
								case 's' :
									if(!last_chr) {
										chr1 = source[i+1];
										if(chr1 == 'h') {
											result.Append('x');
										} else {
											if(chr1 == 'i') {
												if(i != source.Length-2) {
													chr2 = source[i+2];
													if(chr2 == 'o' || chr2 == 'a') {
														result.Append('x');
													} else {
														result.Append('s');
													}
												}
												else {
													result.Append('s');
												}
											} else {
												result.Append('s');
											}
										}
									}
									else {
										result.Append('s');
									}
									break;
								case 't' :
									if(!last_chr) {
										chr1 = source[i+1];
										if (chr1 == 'h'){
											result.Append('0');
										}
										else {
											if(chr1 == 'i') {
												if(i != source.Length-2) {
													chr2 = source[i+2];
													if(chr2 == 'o' || chr2 == 'a') {
														result.Append('x');
													}
													else {
														result.Append('t');
													}
												}

												else {
													result.Append('t');
												}
											}
											else {
												result.Append('t');
											}
										}
									}
									else {
										result.Append('t');
									}
									break;
								case 'v' :
									result.Append('f');
									break;
								case 'w' :
									if(!last_chr) {
										chr1 = source[i+1];
										switch (chr1) {
											case 'a':
											case 'e':
											case 'i':
											case 'o':
											case 'u':
												result.Append('w');
												break;
										}
									}
									else {
										result.Append('w');
									}
									break;
								case 'x' :
									result.Append('k');
									result.Append('s');
									break;
								case 'y':
									if(!last_chr) {
										chr1 = source[i+1];
										switch (chr1) {
											case 'a':
											case 'e':
											case 'i':
											case 'o':
											case 'u':
												result.Append('y');
												break;
										}
									}
									else {
										result.Append('y');
									}
									break;
								case 'z' :
									result.Append('s');
									break;
							}
						} else if (chr == 'c') {
							if (!last_chr) {
								chr1 = source[i+1];
								if(chr1 == 'i') {
									if(i != source.Length-2) {
										chr2 = source[i+2];
										if(chr2 == 'a') {
											result.Append('x');
										} else {
											result.Append('s');
										}
									}
									else {
										result.Append('s');
									}
								} else if(chr1 == 'e' || chr1 == 'y') {
									result.Append('s');
								} else if(chr1 == 'h') {
									if(c_term == 's') {
										result.Append('k');
									} else {
										result.Append('x');
									}
								} else {
									result.Append('k');
								}
							}
							else {
								result.Append('k');
							}
						}
				break;
				}
			c_term = chr;
			initial_term = false;
			}
			return result.ToString();
		}
		
		/// <summary>
		/// Returns note number findNoteNo from notesData, where each note starts at a header found
		/// by findNextHdr and runs up to the next header or the end of the text. Passing 0 returns
		/// the last note. If there are fewer headers than findNoteNo, or none at all, the result is
		/// "". Example: with headers at 0, 40 and 90 in 120 characters, note 2 is the slice from 40
		/// to 90 and note 0 is the slice from 90 to 120.
		/// </summary>
		private static string getNote(StringBuilder notesData, int findNoteNo) {
			int noteNo;
			int pos = -1;
			int nextPos = -1;
			
			noteNo = 0;
			do {
				// The search restarts one character past the previous header, so the same header
				// is never found twice.
				pos = findNextHdr (notesData, pos + 1);
				if (pos == -1) {
					// For findNoteNo 0 the loop only ends when the search runs out. pos falls back
					// to the last header seen, and noteNo becomes -1 so that the increment below
					// makes it 0, which equals findNoteNo and ends the loop.
					if (findNoteNo == 0) {
						pos = nextPos;
						noteNo = -1;
					}
					if (pos == -1) {
						return "";
					}
				}
				nextPos = pos;
				noteNo++;
			} while (noteNo != findNoteNo);
			
			// The note ends where the next header starts. Without a next header it runs to the end
			// of the buffer.
			int nextNotePos = findNextHdr(notesData, pos + 1);
			if (nextNotePos == -1) {
				nextNotePos = notesData.Length;
			}
			return notesData.ToString().Substring(pos, nextNotePos - pos);
		}

		
	}
}

/*
 * Holds the registry of named functions that the expression parser can call, together with the
 * bodies of many of them and the per-run state those bodies read. The static constructor registers
 * each function through reg, which stores it in allFuncs under its lower-cased name and files it
 * under a category; getFunc later resolves a parsed name such as "Left(" against that table. A run
 * calls startSession first, then startRecord before each record, and endSession last, which closes
 * the connectors cached in ConList and saves the configuration. Each body receives the evaluator
 * stack with the argument count on top; most pass it to popArgs, which checks the count and
 * evaluates the arguments left to right, while iif takes its parts off unevaluated. Bodies shared
 * by several functions branch on myName, so the names in their switch statements must match the
 * names given to reg exactly, case included.
 */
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
using com.peltatec.inaport.exceptions;

using com.peltatec.utils;

using Nito.AsyncEx;
using Newtonsoft.Json;

using log4net;

namespace com.peltatec.inaport.parser {
	public partial class Funcs {
		/// <summary>
		/// log4net hands back the same logger for the same name, so every class that asks for
		/// "debugLog" writes through this one logger and its configured appenders.
		/// </summary>
		public static ILog dlog = LogManager.GetLogger("debugLog");
		
		/// <summary>
		/// Keyed by the lower-cased function name, which is what getFunc looks up. Hashtable.Add
		/// throws on a duplicate key, so two registrations whose names differ only in case make the
		/// static constructor fail, and with it every later use of the type.
		/// </summary>
		private static readonly Hashtable allFuncs = new Hashtable();
		/// <summary>
		/// Receives one (category, function) entry for each reg call, so a function registered once
		/// appears under exactly the one category it was given.
		/// </summary>
		private static readonly SortArrayList categories = new SortArrayList ();
	
	/// <summary>
	/// startSession sets this to 0 and startRecord raises it before each record, so while a record
	/// is processed it holds that record's number, counted from 1 within the run.
	/// </summary>
	private static int recNo;
	
		/// <summary>
		/// Loaded from the configuration by startSession. endSession saves the configuration only
		/// when this is non-null, so ending a session that was never started writes nothing.
		/// </summary>
		private static Tables tbl;
	/// <summary>
	/// A fresh list is created by each startSession, so values stored here last for a single run.
	/// </summary>
	private static SortedList sessVars;
	/// <summary>
	/// A fresh list is created by each startRecord, so values stored here last for a single record.
	/// </summary>
	private static SortedList recVars;
	
	/// <summary>
	/// Set to 1 by resetRecSplit and raised by incRecSplit, so it numbers the passes over a split
	/// record starting at 1.
	/// </summary>
	private static int recSplitCounter;
	
		/// <summary>
		/// Set by startSession and cleared by endSession; GetConnector returns it for the name "S",
		/// and the kind-specific connector helpers check it after targConnector.
		/// </summary>
		private static ConnectorBase sourceConnector;
		/// <summary>
		/// Set by startSession and cleared by endSession; GetConnector returns it for the name "T",
		/// and the kind-specific connector helpers prefer it over sourceConnector.
		/// </summary>
		private static ConnectorBase targConnector;
		/// <summary>
		/// Named connectors opened during a run, keyed by the exact name the expression used.
		/// Always read through ConList, which creates it on demand; endSession closes every entry
		/// before dropping it.
		/// </summary>
		private static Dictionary <string, ConnectorBase> m_conList;
		/// <summary>
		/// Copied from startSession and endSession; inUI returns it unchanged.
		/// </summary>
		private static bool m_uiActive;
		/// <summary>
		/// Filled once per run by startSession from the license manager, so a license change only
		/// takes effect at the next startSession.
		/// </summary>
		private static bool m_isLicPro;
		private static IPRun_Profile m_runProfile;
		/// <summary>
		/// The invariant objects give fixed formats (point as decimal separator, English month and
		/// day names) wherever text must read the same on every machine.
		/// </summary>
		private static NumberFormatInfo m_InvNumFmtInfo;
		private static DateTimeFormatInfo m_InvDateFmtInfo;
		private static Calendar m_InvCalendar;
		/// <summary>
		/// These three are captured when the type initialises. Later changes to the thread culture
		/// do not reach them, so dtoc, ctod, wkday, moy and woy keep the culture that was current
		/// at first use.
		/// </summary>
		private static NumberFormatInfo m_CurNumFmtInfo;
		private static DateTimeFormatInfo m_CurDateFmtInfo;
		private static Calendar m_CurCalendar;

		/// <summary>
		/// One readonly field per registration keeps the object reg returned. Lookups at run time
		/// go through allFuncs and getFunc instead, and because readonly static fields can only be
		/// assigned in the static constructor, every registration has to happen there.
		/// </summary>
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
		/// <summary>
		/// Every entry, the first and last included, is wrapped in single spaces, so a search for a
		/// blank-wrapped word hits whole entries only and "de" cannot match inside "del".
		/// </summary>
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
		/// <summary>
		/// Filled at the end of the static constructor from allFuncs.Values, so its order is the
		/// Hashtable's enumeration order, not the order of the reg calls, and its length is the
		/// number of distinct names.
		/// </summary>
		public static readonly Func[] funcs;

		/// <summary>
		/// These texts are stored on each Func and in categories. A function is filed under the
		/// constant passed to reg, which is not always the one its neighbours use: textMap, snip
		/// and the user maps sit among the string functions but are filed under CAT_CONFIG.
		/// </summary>
		private const string CAT_STR = "String";
		private const string CAT_NUM = "Number";
		private const string CAT_DATE = "Date";
		private const string CAT_LOGIC = "Logical";
		private const string CAT_PHONE = "Phone";
		private const string CAT_MATCH = "Matching";
		private const string CAT_NAME = "Names";
		private const string CAT_CONFIG = "Tables and variables";
		private const string CAT_REC = "Record and session";
		private const string CAT_FILE = "Files and processes";
		private const string CAT_EMAIL = "E-mail";
		private const string CAT_DB = "Database";
		private const string CAT_SDATA = "SData";
		private const string CAT_SLX = "SalesLogix";
		private const string CAT_MS = "MS CRM";
		private const string CAT_SAGE = "Sage CRM";
		private const string CAT_SF = "Salesforce";
		private const string CAT_HS = "HubSpot";
		private const string CAT_ACT = "ACT";
		private const string CAT_GM = "GoldMine";

		/// <summary>
		/// Builds every function once, keyed by its lower-case name, and indexes it under its
		/// category for the function catalogue.
		/// </summary>
		static Funcs() {
			// Assigned here rather than at its declaration so that it is set within the same type
			// initialisation as everything else that reg builds.
			LASTNAMEPREFIXES = " da de del della der di du la le van von ";
			m_InvNumFmtInfo = NumberFormatInfo.InvariantInfo;
			m_InvDateFmtInfo = DateTimeFormatInfo.InvariantInfo;
			m_InvCalendar = CultureInfo.InvariantCulture.Calendar;
			// CurrentInfo and CurrentCulture are read only once, at this point, so these fields
			// hold the thread culture of whichever thread first touched the type.
			m_CurNumFmtInfo = NumberFormatInfo.CurrentInfo;
			m_CurDateFmtInfo = DateTimeFormatInfo.CurrentInfo;
			m_CurCalendar = CultureInfo.CurrentCulture.Calendar;

			// files and processes
			doAll = reg("doAll", CAT_LOGIC, "doAll(expr1, expr2, ...)", "Evaluates every argument and returns the last", realDoAll);
			exec = reg("exec", CAT_FILE, "exec(command [, arguments [, timeoutSecs]])", "Runs a program, waits for it and returns its exit code", realExec);
			execasync = reg("execasync", CAT_FILE, "execasync(command [, arguments])", "Starts a program without waiting for it; returns its process id", realExecAsync);
			waitfor = reg("waitfor", CAT_FILE, "waitfor(processId [, timeoutSecs])", "Waits for a program execasync started; returns its exit code", realWaitFor);
			stop = reg("stop", CAT_FILE, "stop(processId)", "Ends a program execasync started", realStop);
			sleep = reg("sleep", CAT_FILE, "sleep(milliseconds)", "Pauses the run", realSleep);
			// movefile, copyfile and deletefile share one body, which tells them apart by the name
			// it is called with; the same pattern recurs throughout this list.
			movefile = reg("movefile", CAT_FILE, "movefile(from, to)", "Moves a file", realFileOp);
			copyfile = reg("copyfile", CAT_FILE, "copyfile(from, to)", "Copies a file, overwriting the target", realFileOp);
			deletefile = reg("deletefile", CAT_FILE, "deletefile(fileName)", "Deletes a file", realFileOp);
			readfile = reg("readfile", CAT_FILE, "readfile(fileName)", "Returns the text of a file", realReadFile);
			fileexists = reg("fileexists", CAT_FILE, "fileexists(fileName)", "TRUE if the file exists", realFileExists);
			writefile = reg("writefile", CAT_FILE, "writefile(fileName, text [, append])", "Writes text to a file", realWriteFile);
			writebinfile = reg("writebinfile", CAT_FILE, "writebinfile(fileName, base64)", "Writes base64 encoded data to a file as bytes", realWriteBinFile);
			file2base64 = reg("file2base64", CAT_FILE, "file2base64(fileName)", "Returns the bytes of a file base64 encoded", realFile2Base64);
			// e-mail
			mime_parse = reg("mime_parse", CAT_EMAIL, "mime_parse(mimeText)", "Parses a MIME message for the other mime_ functions", realMimeParse);
			// All the mime_ readers share one body and take no arguments; only the name selects
			// which part of the parsed message is returned.
			mime_files = reg("mime_files", CAT_EMAIL, "mime_files()", "Paths of the attachments saved from the parsed message", realMimePart);
			mime_hdr = reg("mime_hdr", CAT_EMAIL, "mime_hdr()", "Headers of the parsed message", realMimePart);
			mime_body = reg("mime_body", CAT_EMAIL, "mime_body()", "Body of the parsed message", realMimePart);
			mime_subject = reg("mime_subject", CAT_EMAIL, "mime_subject()", "Subject of the parsed message", realMimePart);
			mime_to = reg("mime_to", CAT_EMAIL, "mime_to()", "To of the parsed message", realMimePart);
			mime_from = reg("mime_from", CAT_EMAIL, "mime_from()", "From of the parsed message", realMimePart);
			mime_cc = reg("mime_cc", CAT_EMAIL, "mime_cc()", "Cc of the parsed message", realMimePart);
			mime_bcc = reg("mime_bcc", CAT_EMAIL, "mime_bcc()", "Bcc of the parsed message", realMimePart);
			mime_ishtml = reg("mime_ishtml", CAT_EMAIL, "mime_ishtml()", "TRUE if the body of the parsed message is HTML", realMimePart);
			sendEmail = reg("sendEmail", CAT_EMAIL, "sendEmail(to, from, subject, body [, cc [, attachments]])", "Sends an e-mail through the configured mail server; attachments separated by ;", realSendEmail);
			// strings
			find = reg("find", CAT_STR, "find(source, regex [, matchNo [, separator]])", "Returns match matchNo (1 first, 0 last, -1 all) of the regular expression", realFindF);
			findall = reg("findall", CAT_STR, "findall(source, regex [, separator])", "Returns every match of the regular expression joined by separator", realFindAll);
			findWord = reg("findWord", CAT_STR, "findWord(source, word)", "TRUE if word is in source as a whole word, any case", realFindWord);
			findLine = reg("findLine", CAT_STR, "findLine(source, regex [, matchNo])", "Returns the line holding match matchNo of the regular expression", realFindLine);
			matches = reg("matches", CAT_STR, "matches(source, regex)", "TRUE if the regular expression matches source", realMatches);
			contains = reg("contains", CAT_STR, "contains(source, text)", "TRUE if source contains text, any case", realContains);
			replace = reg("replace", CAT_STR, "replace(source, regex, replacement [, maxCount])", "Replaces the matches of the regular expression", realReplace);
			strtran = reg("strtran", CAT_STR, "strtran(source, find, replacement)", "Replaces every occurrence of find (plain text)", realStrtran);
			// textMap is filed under CAT_CONFIG even though it is registered among the string
			// functions.
			textMap = reg("textMap", CAT_CONFIG, "textMap(mapNo, text)", "Looks text up in text map 1, 2 or 3 and returns the replacement, or text", realTextMap);
			prefix = reg("prefix", CAT_NAME, "prefix(fullName)", "Title of a full name (Mr, Dr ...)", realNamePart);
			suffix = reg("suffix", CAT_NAME, "suffix(fullName)", "Suffix of a full name (Jr, PhD ...)", realNamePart);
			midName = reg("midName", CAT_NAME, "midName(fullName)", "Middle names of a full name", realNamePart);
			fname = reg("fname", CAT_NAME, "fname(fullName)", "First name of a full name", realNamePart);
			lname = reg("lname", CAT_NAME, "lname(fullName)", "Last name of a full name", realNamePart);
			snip = reg("snip", CAT_CONFIG, "snip(name)", "Evaluates the expression snippet of that name", realSnip);
			snipNo = reg("snipNo", CAT_CONFIG, "snipNo(n)", "Evaluates expression snippet number n", realSnip);
			// The field name does not need to match the registered name; expressions only see the
			// first argument to reg, so "word" is reached through wordFunc, and likewise "hexstr",
			// "len", "date", "floor" and "int".
			wordFunc = reg("word", CAT_STR, "word(source, n [, separators])", "Word n of source (from 1; 0 is the last)", realWord);
			fmapXact = reg("fmapXact", CAT_CONFIG, "fmapXact(mapFile, mapName, text)", "Looks text up in a map file, exact match", realFmap);
			fmapRegex = reg("fmapRegex", CAT_CONFIG, "fmapRegex(mapFile, mapName, text)", "Looks text up in a map file by regular expression", realFmap);
			fmapReplace = reg("fmapReplace", CAT_CONFIG, "fmapReplace(mapFile, mapName, text)", "Replaces in text with every entry of a map file", realFmap);
			slxUserMapOwner = reg("slxUserMapOwner", CAT_SLX, "slxUserMapOwner(sourceUser)", "SalesLogix owner id of the mapped user", realSlx);
			slxUserMapAcnt = reg("slxUserMapAcnt", CAT_SLX, "slxUserMapAcnt(sourceUser)", "SalesLogix account manager id of the mapped user", realSlx);
			userMapId = reg("userMapId", CAT_CONFIG, "userMapId(sourceUser)", "Id of the target user mapped to the source user", realUserMap);
			userMapName = reg("userMapName", CAT_CONFIG, "userMapName(sourceUser)", "Name of the target user mapped to the source user", realUserMap);
			userMap = reg("userMap", CAT_CONFIG, "userMap(sourceUser)", "Login of the target user mapped to the source user", realUserMap);
			userMapList = reg("userMapList", CAT_CONFIG, "userMapList([separator])", "Logins of all mapped target users", realUserMapList);
			htmlencode = reg("htmlencode", CAT_STR, "htmlencode(text)", "HTML encodes text", realStr1);
			htmldecode = reg("htmldecode", CAT_STR, "htmldecode(text)", "Decodes HTML entities", realStr1);
			strtobase64 = reg("strtobase64", CAT_STR, "strtobase64(text)", "Base64 of the UTF-8 text", realStr1);
			base64tostr = reg("base64tostr", CAT_STR, "base64tostr(base64)", "UTF-8 text of base64 data", realStr1);
			base64tobin = reg("base64tobin", CAT_STR, "base64tobin(base64)", "Bytes of base64 data", realBase64ToBin);
			byte2str = reg("byte2str", CAT_STR, "byte2str(bytes)", "UTF-8 text of bytes", realByte2Str);
			bin2base64 = reg("bin2base64", CAT_STR, "bin2base64(bytes)", "Base64 of bytes", realBin2Base64);
			// trim and alltrim are the same body under two names, and so are ucase/upper,
			// lcase/lower and pcase/proper below.
			trim = reg("trim", CAT_STR, "trim(source [, leadingBlanks [, trailingBlanks]])", "Trims both ends, then pads with blanks", realTrim);
			alltrim = reg("alltrim", CAT_STR, "alltrim(source [, leadingBlanks [, trailingBlanks]])", "Same as trim", realTrim);
			ltrim = reg("ltrim", CAT_STR, "ltrim(source)", "Trims the start", realStr1);
			rtrim = reg("rtrim", CAT_STR, "rtrim(source)", "Trims the end", realStr1);
			left = reg("left", CAT_STR, "left(source, count)", "The first count characters", realLeftRight);
			right = reg("right", CAT_STR, "right(source, count)", "The last count characters", realLeftRight);
			mid = reg("mid", CAT_STR, "mid(source, start [, count])", "Characters from start (from 1), clipped to the source", realMid);
			padl = reg("padl", CAT_STR, "padl(source, length [, char])", "Pads on the left to length", realPad);
			padr = reg("padr", CAT_STR, "padr(source, length [, char])", "Pads on the right to length", realPad);
			pad = reg("pad", CAT_STR, "pad(source, length [, char])", "Centres source in length", realPad);
			ucase = reg("ucase", CAT_STR, "ucase(source)", "Upper case", realUcase);
			upper = reg("upper", CAT_STR, "upper(source)", "Upper case", realUcase);
			lcase = reg("lcase", CAT_STR, "lcase(source)", "Lower case", realLcase);
			lower = reg("lower", CAT_STR, "lower(source)", "Lower case", realLcase);
			pcase = reg("pcase", CAT_STR, "pcase(source)", "Proper case: first letter of each word upper", realPcase);
			proper = reg("proper", CAT_STR, "proper(source)", "Proper case: first letter of each word upper", realPcase);
			pcaseFix = reg("pcaseFix", CAT_STR, "pcaseFix(source)", "Proper case, then the words of the proper case table as written there", realPcaseFix);
			substr = reg("substr", CAT_STR, "substr(source, start [, count])", "Characters from start (from 1); error outside the source", realSubstr);
			// hexstr and unhexstr are handled by realStr1; hexstrfmt needs a second argument and
			// therefore has its own body.
			hexstrFunc = reg("hexstr", CAT_STR, "hexstr(source)", "Hex digits of the UTF-8 bytes of source", realStr1);
			unhexstrFunc = reg("unhexstr", CAT_STR, "unhexstr(hex)", "Text of hex digits", realStr1);
			hexstrfmt = reg("hexstrfmt", CAT_STR, "hexstrfmt(source, separator)", "Hex digits of source, a separator between bytes", realHexStrFmt);
			// realLength returns int. A method group only converts to a delegate that returns
			// object when its own return type is a reference type, so the lambda is there to box
			// the result. len uses the same body, so it also accepts more than one argument.
			length = reg("length", CAT_STR, "length(source1 [, source2 ...])", "Total length of the arguments", (stack, myName) => realLength(stack, myName));
			lenFunc = reg("len", CAT_STR, "len(source)", "Length", (stack, myName) => realLength(stack, myName));
			chr = reg("chr", CAT_STR, "chr(code)", "Character of a character code", realChr);
			asc = reg("asc", CAT_STR, "asc(source)", "Character code of the first character", realAsc);
			at = reg("at", CAT_STR, "at(find, source [, occurrence])", "Position (from 1) of find in source, 0 if absent", realAt);
			atany = reg("atany", CAT_STR, "atany(chars, source)", "Position (from 1) of the first of chars in source, 0 if none", realAtAny);
			rat = reg("rat", CAT_STR, "rat(find, source)", "Position (from 1) of the last find in source, 0 if absent", realRat);
			ltrimpad = reg("ltrimpad", CAT_STR, "ltrimpad(source, char)", "Removes leading pad characters (e.g. zeros)", realLtrimPad);
			safestr = reg("safestr", CAT_STR, "safestr(source)", "Doubles single quotes for use in SQL", realStr1);
			striphtml = reg("striphtml", CAT_STR, "striphtml(source)", "Text of HTML", realStr1);
			striprtf = reg("striprtf", CAT_STR, "striprtf(source)", "Text of RTF", realStr1);
			stripphno = reg("stripphno", CAT_PHONE, "stripphno(phone)", "Digits of a phone number", realStr1);
			usphfmt = reg("usphfmt", CAT_PHONE, "usphfmt(phone)", "Formats a US number as (999) 999-9999", realUsPhFmt);
			parseph = reg("parseph", CAT_PHONE, "parseph(phone, part)", "Part of a phone number: 0 country code, 1 area, 2 number, 3 extension", realParsePh);
			crlf = reg("crlf", CAT_STR, "crlf()", "Carriage return and line feed", realCrlf);
			// logic
			iif = reg("iif", CAT_LOGIC, "iif(condition, trueExpr, falseExpr)", "Evaluates trueExpr when condition holds, else falseExpr", realIif);
			isBlank = reg("isBlank", CAT_LOGIC, "isBlank(source)", "TRUE if source is empty, blanks or null", realIsX);
			notBlank = reg("notBlank", CAT_LOGIC, "notBlank(source)", "TRUE if source is not blank", realIsX);
			isNull = reg("isNull", CAT_LOGIC, "isNull(value)", "TRUE if value is null", realIsX);
			isNum = reg("isNum", CAT_LOGIC, "isNum(source)", "TRUE if source is a number", realIsX);
			isText = reg("isText", CAT_LOGIC, "isText(source)", "TRUE if source holds a letter", realIsX);
			inUI = reg("inUI", CAT_LOGIC, "inUI()", "TRUE when run from the window, not the command line", realInUI);
			// exists is filed under CAT_REC although it is registered among the logical functions.
			exists = reg("exists", CAT_REC, "exists(fieldName)", "TRUE if the current record has the field", realExists);
			// matching
			norm = reg("norm", CAT_MATCH, "norm(source)", "Lower case letters and digits, single blanks", realStr1);
			normfast = reg("normfast", CAT_MATCH, "normfast(source)", "Trimmed lower case", realStr1);
			normcomp = reg("normcomp", CAT_MATCH, "normcomp(source)", "Lower case letters and digits only", realStr1);
			soundex = reg("soundex", CAT_MATCH, "soundex(source)", "Soundex code", realStr1);
			soundexeach = reg("soundexeach", CAT_MATCH, "soundexeach(source)", "Soundex codes of each word", realStr1);
			refsoundex = reg("refsoundex", CAT_MATCH, "refsoundex(source)", "Refined soundex code", realStr1);
			refsoundexeach = reg("refsoundexeach", CAT_MATCH, "refsoundexeach(source)", "Refined soundex codes of each word", realStr1);
			metaphone = reg("metaphone", CAT_MATCH, "metaphone(source)", "Metaphone code", realStr1);
			metaphonecomb = reg("metaphonecomb", CAT_MATCH, "metaphonecomb(source)", "Metaphone codes of each word", realStr1);
			// dates
			periodFunc = reg("period", CAT_DATE, "period(fromDate, toDate [, unit])", "Units (d, h, n minutes, s, w, m months, y) from fromDate to toDate", realPeriod);
			dateFunc = reg("date", CAT_DATE, "date([year, month, day])", "Today, or the date given", realDate);
			nowFunc = reg("now", CAT_DATE, "now()", "Date and time now", realNow);
			nowstr = reg("nowstr", CAT_DATE, "nowstr([format])", "Date and time now as text", realNow);
			nowutc = reg("nowutc", CAT_DATE, "nowutc()", "UTC date and time now", realNow);
			d2utc = reg("d2utc", CAT_DATE, "d2utc(date)", "Local date and time to UTC", realDatePart);
			nowstrutc = reg("nowstrutc", CAT_DATE, "nowstrutc([format])", "UTC date and time now as text", realNow);
			dtos = reg("dtos", CAT_DATE, "dtos(date)", "Date as yyyyMMdd", realDatePart);
			d2s = reg("d2s", CAT_DATE, "d2s(date [, format])", "Date as text (default yyyy/MM/dd HH:mm)", realD2s);
			s2d = reg("s2d", CAT_DATE, "s2d(text [, format])", "Text to date", realS2d);
			unix2date = reg("unix2date", CAT_DATE, "unix2date(seconds)", "Unix time to date", realUnix2Date);
			date2unix = reg("date2unix", CAT_DATE, "date2unix(date)", "Date to Unix time", realDatePart);
			wkday = reg("wkday", CAT_DATE, "wkday(date)", "Name of the weekday", realDatePart);
			dow = reg("dow", CAT_DATE, "dow(date)", "Day of week, Sunday 1", realDatePart);
			dom = reg("dom", CAT_DATE, "dom(date)", "Day of month", realDatePart);
			doy = reg("doy", CAT_DATE, "doy(date)", "Day of year", realDatePart);
			woy = reg("woy", CAT_DATE, "woy(date)", "Week of year", realDatePart);
			moy = reg("moy", CAT_DATE, "moy(date)", "Name of the month", realDatePart);
			day = reg("day", CAT_DATE, "day(date)", "Day of month", realDatePart);
			year = reg("year", CAT_DATE, "year(date)", "Year", realDatePart);
			month = reg("month", CAT_DATE, "month(date)", "Month number", realDatePart);
			dtoc = reg("dtoc", CAT_DATE, "dtoc(date)", "Date as text in the local format", realDatePart);
			ctod = reg("ctod", CAT_DATE, "ctod(text)", "Text in the local format to date", realCtod);
			// ctod and stod share realCtod: stod parses exactly yyyyMMdd with invariant rules, and
			// ctod parses freely using the captured current culture.
			stod = reg("stod", CAT_DATE, "stod(yyyyMMdd)", "yyyyMMdd text to date", realCtod);
			loc_stod = reg("loc_stod", CAT_DATE, "loc_stod(text, culture [, format])", "Text in the format of a culture (e.g. en-GB) to date", realLocStod);
			loc_stodutc = reg("loc_stodutc", CAT_DATE, "loc_stodutc(text, culture [, format])", "As loc_stod, converted to UTC", realLocStod);
			dateaddmins = reg("dateaddmins", CAT_DATE, "dateaddmins(date, minutes)", "Adds minutes to a date", realDateAddMins);
			// numbers
			sum = reg("sum", CAT_NUM, "sum(n1, n2 ...)", "Sum of the arguments", realNumN);
			mod = reg("mod", CAT_NUM, "mod(n, divisor)", "Remainder", realNum2);
			// ntos and n2s share realNtos; the second argument means a count of decimals for ntos
			// and a .NET format string for n2s.
			ntos = reg("ntos", CAT_NUM, "ntos(n [, decimals])", "Number as text", realNtos);
			n2s = reg("n2s", CAT_NUM, "n2s(n [, format])", "Number as text in a .NET format", realNtos);
			// s2int, s2n, ston and val share realS2n; only s2int and val behave differently from a
			// plain conversion to a number.
			s2int = reg("s2int", CAT_NUM, "s2int(text)", "Text to whole number", realS2n);
			s2n = reg("s2n", CAT_NUM, "s2n(text)", "Text to number", realS2n);
			ston = reg("ston", CAT_NUM, "ston(text)", "Text to number", realS2n);
			val = reg("val", CAT_NUM, "val(text)", "Number at the start of text, 0 if none", realS2n);
			min = reg("min", CAT_NUM, "min(n1, n2 ...)", "Smallest argument", realNumN);
			max = reg("max", CAT_NUM, "max(n1, n2 ...)", "Largest argument", realNumN);
			ceiling = reg("ceiling", CAT_NUM, "ceiling(n)", "Smallest whole number not below n", realNum1);
			floorFunc = reg("floor", CAT_NUM, "floor(n)", "Largest whole number not above n", realNum1);
			intValFunc = reg("int", CAT_NUM, "int(n)", "Whole part of n", realNum1);
			random = reg("random", CAT_NUM, "random([low, high])", "Random number from 0 to 1, or whole number from low to high", realRandom);
			// The decimal functions keep values as decimal so that sums and products of money
			// amounts avoid binary floating-point rounding; only decimaltodouble turns a value
			// back into a double.
			decimaltodouble = reg("decimaltodouble", CAT_NUM, "decimaltodouble(d)", "Decimal to number", realDecimal);
			numbertodecimal = reg("numbertodecimal", CAT_NUM, "numbertodecimal(n)", "Number to decimal", realDecimal);
			decimaltostring = reg("decimaltostring", CAT_NUM, "decimaltostring(d [, format])", "Decimal as text", realDecimal);
			stringtodecimal = reg("stringtodecimal", CAT_NUM, "stringtodecimal(text)", "Text to decimal", realDecimal);
			adddecimal = reg("adddecimal", CAT_NUM, "adddecimal(d1, d2)", "Decimal sum", realDecimal2);
			subdecimal = reg("subdecimal", CAT_NUM, "subdecimal(d1, d2)", "Decimal difference", realDecimal2);
			muldecimal = reg("muldecimal", CAT_NUM, "muldecimal(d1, d2)", "Decimal product", realDecimal2);
			divdecimal = reg("divdecimal", CAT_NUM, "divdecimal(d1, d2)", "Decimal quotient", realDecimal2);
			// connectors
			sdquery = reg("sdquery", CAT_SDATA, "sdquery(connector, resource, where, field)", "Value of field in the first SData resource found", realSData);
			sdquerycache = reg("sdquerycache", CAT_SDATA, "sdquerycache(connector, resource, where, field)", "sdquery, remembering results for the run", realSData);
			sdInsert = reg("sdInsert", CAT_SDATA, "sdInsert(connector, resource, field1, value1 ...)", "Creates an SData resource, returns its key", realSData);
			sdUpdate = reg("sdUpdate", CAT_SDATA, "sdUpdate(connector, resource, key, field1, value1 ...)", "Updates an SData resource", realSData);
			dbLookup = reg("dbLookup", CAT_DB, "dbLookup(connector, sql)", "First column of the single row the SQL returns; error for none or several", realDbLookup);
			dbSelect = reg("dbSelect", CAT_DB, "dbSelect(connector, sql [, default])", "First column of the first row, or default", realDbSelect);
			dbSelectp = reg("dbSelectp", CAT_DB, "dbSelectp(connector, sql, param1 ...)", "dbSelect with {0}, {1} ... filled by the parameters", realDbSelect);
			dbSelectAll = reg("dbSelectAll", CAT_DB, "dbSelectAll(connector, sql [, separator])", "First column of every row joined by separator", realDbSelectAll);
			dbSelectCache = reg("dbSelectCache", CAT_DB, "dbSelectCache(connector, sql [, default])", "dbSelect, remembering results for the session", realDbSelect);
			dbexecsp = reg("dbexecsp", CAT_DB, "dbexecsp(connector, procedure, param ...)", "Runs a stored procedure", realDbExecSp);
			dbexecspres = reg("dbexecspres", CAT_DB, "dbexecspres(connector, procedure, param ...)", "Runs a stored procedure and returns its return value", realDbExecSp);
			param = reg("param", CAT_DB, "param(name, value [, direction])", "A stored procedure parameter", realParam);
			dbInsert = reg("dbInsert", CAT_DB, "dbInsert(connector, sql)", "Runs an SQL insert", realDbWrite);
			dbInsertp = reg("dbInsertp", CAT_DB, "dbInsertp(connector, sql, param1 ...)", "dbInsert with {0}, {1} ... filled by the parameters", realDbWrite);
			dbUpdate = reg("dbUpdate", CAT_DB, "dbUpdate(connector, sql)", "Runs an SQL update", realDbWrite);
			dbUpdatep = reg("dbUpdatep", CAT_DB, "dbUpdatep(connector, sql, param1 ...)", "dbUpdate with {0}, {1} ... filled by the parameters", realDbWrite);
			cache = reg("cache", CAT_REC, "cache(key [, value])", "Sets or gets a value kept for the session", realCache);
			rrnext = reg("rrnext", CAT_CONFIG, "rrnext(name, value1, value2 ...)", "Round robin: the value after the one returned last time", realRrNext);
			// The list functions all share realArr, which works out from the name how many
			// arguments are required before the optional separator.
			arcount = reg("arcount", CAT_STR, "arcount(list [, separator])", "Number of entries of a list", realArr);
			arlookup = reg("arlookup", CAT_STR, "arlookup(key, keys, values [, separator])", "Value at the position of key in keys", realArr);
			arlookupmult = reg("arlookupmult", CAT_STR, "arlookupmult(keys, keyList, values [, separator])", "arlookup for each of several keys", realArr);
			arlookupall = reg("arlookupall", CAT_STR, "arlookupall(key, keys, values [, separator])", "Values at every position of key in keys", realArr);
			arfind = reg("arfind", CAT_STR, "arfind(value, list [, separator])", "Position (from 1) of value in list, 0 if absent", realArr);
			// The functions from here to the end of this block depend on a connector of one
			// particular kind. Each group is filed under its own category constant so that the
			// catalogue lists it separately.
			setACCPACPrimeContact = reg("setACCPACPrimeContact", CAT_SAGE, "setACCPACPrimeContact()", "Makes the person the primary contact of the company", realSagePI);
			setACCPACUser = reg("setACCPACUser", CAT_SAGE, "setACCPACUser(userName)", "Sets the Sage CRM account manager by name", realSagePI);
			setCRMUserByName = reg("setCRMUserByName", CAT_SAGE, "setCRMUserByName(userName)", "Sets the Sage CRM user by name", realSagePI);
			setCRMUserById = reg("setCRMUserById", CAT_SAGE, "setCRMUserById(userId)", "Sets the Sage CRM user by id", realSagePI);
			setCRMTerritory = reg("setCRMTerritory", CAT_SAGE, "setCRMTerritory(territory)", "Sets the Sage CRM territory", realSagePI);
			getCRMTerritoryID = reg("getCRMTerritoryID", CAT_SAGE, "getCRMTerritoryID(territory)", "Id of a Sage CRM territory", realSageLookup);
			msSetOwner = reg("msSetOwner", CAT_MS, "msSetOwner(userName)", "Sets the MS CRM owner", realMsPI);
			msGetUserID = reg("msGetUserID", CAT_MS, "msGetUserID(userName)", "Id of an MS CRM user", realCrmUserId);
			msPrimContact = reg("msPrimContact", CAT_MS, "msPrimContact()", "Makes the contact the primary contact of the account", realMsPI);
			msGetTerritoryID = reg("msGetTerritoryID", CAT_MS, "msGetTerritoryID(territory)", "Id of an MS CRM territory", realMsLookup);
			msLookupId = reg("msLookupId", CAT_MS, "msLookupId(entity, field, value)", "Id of the MS CRM record whose field has value", realMsLookup);
			msSendEmail = reg("msSendEmail", CAT_MS, "msSendEmail(activityId)", "Sends an MS CRM e-mail activity", realMsLookup);
			slxExecSQL = reg("slxExecSQL", CAT_SLX, "slxExecSQL(sql)", "Runs SQL through the SalesLogix provider", realSlx);
			setGlobId = reg("setGlobId", CAT_SLX, "setGlobId(id)", "Sets the SalesLogix global id for the record", realSlx);
			slxSetOwner = reg("slxSetOwner", CAT_SLX, "slxSetOwner(owner)", "Sets the SalesLogix owner", realSlx);
			slxSetAcntMgr = reg("slxSetAcntMgr", CAT_SLX, "slxSetAcntMgr(user)", "Sets the SalesLogix account manager", realSlx);
			slxGetTableId = reg("slxGetTableId", CAT_SLX, "slxGetTableId(table)", "A new SalesLogix id for the table", realSlx);
			slxGetAcntMgr = reg("slxGetAcntMgr", CAT_SLX, "slxGetAcntMgr(userName)", "SalesLogix user id of a name", realSlx);
			slxGetOwner = reg("slxGetOwner", CAT_SLX, "slxGetOwner(ownerName)", "SalesLogix owner (seccode) id of a name", realSlx);
			slxGetPickId = reg("slxGetPickId", CAT_SLX, "slxGetPickId(pickList, text)", "Id of a pick list item", realSlx);
			slxGetPickText = reg("slxGetPickText", CAT_SLX, "slxGetPickText(pickList, id)", "Text of a pick list item", realSlx);
			slxGetLeadSourceID = reg("slxGetLeadSourceID", CAT_SLX, "slxGetLeadSourceID(description)", "Id of a lead source", realSlx);
			slxGetCompetitorID = reg("slxGetCompetitorID", CAT_SLX, "slxGetCompetitorID(name)", "Id of a competitor", realSlx);
			slxGetContactID = reg("slxGetContactID", CAT_SLX, "slxGetContactID(accountId, lastName [, firstName])", "Id of a contact of the account", realSlx);
			slxGetProductID = reg("slxGetProductID", CAT_SLX, "slxGetProductID(name)", "Id of a product", realSlx);
			hsGetOwnerId = reg("hsGetOwnerId", CAT_HS, "hsGetOwnerId(email)", "Id of the HubSpot owner with that e-mail", realCrmUserId);
			actSetOwner = reg("actSetOwner", CAT_ACT, "actSetOwner(userName)", "Sets the ACT record manager", realActSetOwner);
			sfEntFromID = reg("sfEntFromID", CAT_SF, "sfEntFromID(id)", "Salesforce object name of an id", realSf);
			sfGetUserId = reg("sfGetUserId", CAT_SF, "sfGetUserId(userName)", "Id of a Salesforce user", realCrmUserId);
			gmdateFunc = reg("gmdate", CAT_GM, "gmdate(date)", "Date as GoldMine stores it", realGm);
			gmduration = reg("gmduration", CAT_GM, "gmduration(minutes)", "Duration as GoldMine stores it", realGm);
			calcol = reg("calcol", CAT_GM, "calcol(colour)", "GoldMine calendar colour code", realGmOut);
			addToGrp = reg("addToGrp", CAT_GM, "addToGrp(group [, userId [, clearGroup [, sort [, reference]]]])", "Adds the contact to a GoldMine group", realGmPI);
			clearGrpFunc = reg("clearGrp", CAT_GM, "clearGrp(group [, userId])", "Clears a GoldMine group", realGmPI);
			makeGrp = reg("makeGrp", CAT_GM, "makeGrp(group [, userId [, sync [, syncClientId]]])", "Creates a GoldMine group", realGmPI);
			removeGrp = reg("removeGrp", CAT_GM, "removeGrp(group [, userId])", "Removes a GoldMine group", realGmPI);
			removeFromGrp = reg("removeFromGrp", CAT_GM, "removeFromGrp(group [, userId])", "Removes the contact from a GoldMine group", realGmPI);
			recSplitGMNote = reg("recSplitGMNote", CAT_GM, "recSplitGMNote(notes)", "Splits the record, one per GoldMine note", realRecSplitGMNote);
			getGMNote = reg("getGMNote", CAT_GM, "getGMNote(notes, n)", "GoldMine note n (0 the last)", realGetGMNote);
			getGMNoteDate = reg("getGMNoteDate", CAT_GM, "getGMNoteDate(notes, n)", "Date in the header of GoldMine note n", realGetGMNote);
			noteHdr = reg("noteHdr", CAT_GM, "noteHdr(title [, date])", "Writes notes under a GoldMine note header", realGmPI);
			repNote = reg("repNote", CAT_GM, "repNote()", "Replaces the GoldMine notes instead of adding to them", realGmPI);
			createon = reg("createon", CAT_GM, "createon(date)", "Sets the GoldMine creation date", realGmOut);
			attachAP = reg("attachAP", CAT_GM, "attachAP(trackCode, eventId)", "Attaches a GoldMine automated process", realGmPI);
			addlinkeddoc = reg("addlinkeddoc", CAT_GM, "addlinkeddoc(file)", "Retired", realGmPI);
			// record and session
			pk = reg("pk", CAT_REC, "pk(tableAlias)", "Primary key of the record written or matched last in that table", realRunState);
			parentpk = reg("parentpk", CAT_REC, "parentpk(tableAlias)", "Primary key of the parent record of that table", realRunState);
			isNoMatch = reg("isNoMatch", CAT_REC, "isNoMatch(tableAlias)", "TRUE if matching found no record in that table", realRunState);
			isSingleMatch = reg("isSingleMatch", CAT_REC, "isSingleMatch(tableAlias)", "TRUE if matching found one record in that table", realRunState);
			isMultipleMatch = reg("isMultipleMatch", CAT_REC, "isMultipleMatch(tableAlias)", "TRUE if matching found several records in that table", realRunState);
			wasInserted = reg("wasInserted", CAT_REC, "wasInserted(tableAlias)", "TRUE if the record was inserted", realRunState);
			wasUpdated = reg("wasUpdated", CAT_REC, "wasUpdated(tableAlias)", "TRUE if the record was updated", realRunState);
			wasDeleted = reg("wasDeleted", CAT_REC, "wasDeleted(tableAlias)", "TRUE if the record was deleted", realRunState);
			wasNotModified = reg("wasNotModified", CAT_REC, "wasNotModified(tableAlias)", "TRUE if the record was left as it was", realRunState);
			wasDataError = reg("wasDataError", CAT_REC, "wasDataError(tableAlias)", "TRUE if the record had a data error", realRunState);
			matchResult = reg("matchResult", CAT_REC, "matchResult(tableAlias)", "Result of matching in that table as text", realRunState);
			log = reg("log", CAT_REC, "log(text)", "Writes text to the run log", realLog);
			logger = reg("logger", CAT_REC, "logger(loggerName, level, text)", "Writes text to a log4net logger", realLog);
			// recSplit goes with resetRecSplit and incRecSplit, which keep recSplitCounter
			// counting the passes over one split record from 1.
			recSplit = reg("recSplit", CAT_REC, "recSplit(count)", "Processes the record count times; recno of the split from 1", realRecSplit);
			skipFld = reg("skipFld", CAT_REC, "skipFld()", "Leaves the target field as it is", realSkipFld);
			recno = reg("recno", CAT_REC, "recno()", "Number of the current record", realRecno);
			flushglovar = reg("flushglovar", CAT_CONFIG, "flushglovar()", "Saves the global variables now", realFlushGloVar);
			// The glo functions are described as global and have flushglovar to save them straight
			// away; the ses and rec functions below are described as lasting for the run and for
			// the record.
			glostr = reg("glostr", CAT_CONFIG, "glostr(name [, value])", "Gets or sets a text global variable", realGloVar);
			glonum = reg("glonum", CAT_CONFIG, "glonum(name [, value])", "Gets or sets a number global variable", realGloVar);
			glodate = reg("glodate", CAT_CONFIG, "glodate(name [, value])", "Gets or sets a date global variable", realGloVar);
			globool = reg("globool", CAT_CONFIG, "globool(name [, value])", "Gets or sets a boolean global variable", realGloVar);
			sesstr = reg("sesstr", CAT_REC, "sesstr(name [, value])", "Gets or sets a text variable of the run", realVar);
			sesnum = reg("sesnum", CAT_REC, "sesnum(name [, value])", "Gets or sets a number variable of the run", realVar);
			sessum = reg("sessum", CAT_REC, "sessum(name, n)", "Adds n to a number variable of the run, returns the total", realVar);
			sesdate = reg("sesdate", CAT_REC, "sesdate(name [, value])", "Gets or sets a date variable of the run", realVar);
			sesbool = reg("sesbool", CAT_REC, "sesbool(name [, value])", "Gets or sets a boolean variable of the run", realVar);
			recnum = reg("recnum", CAT_REC, "recnum(name [, value])", "Gets or sets a number variable of the record", realVar);
			recdate = reg("recdate", CAT_REC, "recdate(name [, value])", "Gets or sets a date variable of the record", realVar);
			recstr = reg("recstr", CAT_REC, "recstr(name [, value])", "Gets or sets a text variable of the record", realVar);
			recbool = reg("recbool", CAT_REC, "recbool(name [, value])", "Gets or sets a boolean variable of the record", realVar);
			// counter is registered last; the order of registration only affects categories, since
			// funcs follows the Hashtable's own order.
			counter = reg("counter", CAT_REC, "counter(name [, start])", "Counts up by one per call (from start, default 1)", realCounter);

			// Sized from allFuncs.Count, so a repeated name would already have stopped the
			// constructor at Hashtable.Add before this line is reached.
			funcs = new Func[allFuncs.Count];
			allFuncs.Values.CopyTo(funcs, 0);
		}

		/// <summary>
		/// Creates the Func with a single category, indexes it by lower-cased name and by category,
		/// and returns it so the static constructor can keep it in its readonly field. Registering
		/// the same name twice throws from allFuncs.Add.
		/// </summary>
		private static Func reg(string name, string cat, string syntax, string desc, FuncBody body) {
			Func f = new Func(name, new string[] {cat}, syntax, desc, body);
			allFuncs.Add(name.ToLower(), f);
			categories.Add(cat, f);
			return f;
		}

		/// <summary>
		/// Takes the name as the parser passes it ("left(") in any case; null when unknown.
		/// </summary>
		public static Func getFunc(string name) {
			// Example: " Left ( " trims to "Left (", lowers to "left (", loses the trailing
			// parenthesis to give "left ", and TrimEnd leaves "left".
			name = name.Trim().ToLower();
			if (name.EndsWith("(")) {
				name = name.Substring(0, name.Length - 1).TrimEnd();
			}
			// The Hashtable indexer returns null for a missing key rather than throwing, which
			// gives the null result for unknown names.
			return (Func) allFuncs[name];
		}

		/// <summary>
		/// Created on first use. startSession and endSession reset it to null.
		/// </summary>
		public static System.Collections.Generic.Dictionary <string, ConnectorBase> ConList {
			// Because the list is created on demand, code that only reads connectors never sees a
			// null dictionary, even after startSession or endSession has set the field to null.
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
	        // Returned exactly as stored, which is null outside a session; these two names are
	        // never looked up in ConList or the library.
	        if (conName.Equals("S", StringComparison.OrdinalIgnoreCase)) {
	            return sourceConnector;
	        }
	        if (conName.Equals("T", StringComparison.OrdinalIgnoreCase)) {
	            return targConnector;
	        }
	        // Dictionary keys here use the default ordinal, case-sensitive comparison, so "Crm"
	        // and "crm" are cached as two separate entries and each is fetched and opened on its
	        // own.
	        if (ConList.ContainsKey(conName)) {
	            return ConList[conName];
	        }
	        // Only reached the first time a name is used in a session; every later call is
	        // answered by the ConList check above.
	        ConnectorBase aConn = IPConfigData.getIPConfigData().getConnectorLibrary().getConnector(conName);
			if (aConn == null) {
				throw new DBRowException(MVErrors.F_NOCONNECTOR, new object[]{conName, callingMethod});
			}
			// Added to ConList before initConForRead runs, and endSession closes everything that
			// ConList holds.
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
			// Starting at 0 means the first startRecord of the run raises the number to 1.
			recNo = 0;
			// Loaded fresh from the configuration for each run; endSession uses a non-null value
			// here as its signal to save the configuration.
			tbl  = IPConfigData.getIPConfigData().getTables();
			sessVars    = new SortedList();

			Funcs.sourceConnector = sourceConnector;
			Funcs.targConnector = targConnector;
			m_uiActive  = uiActive;
			// The license is checked once per run, not once per function call.
			m_isLicPro = IPLicenseMgr.getLicenseMgr(null).isLicPro();
			// The cache is dropped here without closing its connectors, so endSession has to have
			// closed the previous run's connectors before the next startSession.
			m_conList = null;
		    m_runProfile = runProfile;
		}
		/// <summary>
		/// Closes every connector that GetConnector opened, and persists the configuration only if
		/// startSession loaded the tables.
		/// </summary>
		public static void endSession (bool uiActive) {

	        // Clearing both session connectors means that "S" and "T" resolve to null until the
	        // next startSession.
	        m_uiActive = uiActive;
			sourceConnector = null;
			targConnector = null;

			if (m_conList != null) {
				// Every connector GetConnector cached during the run is closed here, including any
				// whose name was used only once.
				foreach (ConnectorBase aConn in m_conList.Values) {
					aConn.close();
				}
				m_conList = null;
			}
			// tbl is only set by startSession, so a configuration is saved only after a session
			// has actually started.
			if (tbl != null) {
				IPConfigData.getIPConfigData().persistIPConfigData ();
			}
		}
		/// <summary>
		/// The target connector takes precedence over the source when both are of the requested
		/// kind.
		/// </summary>
		private static ConnectorSLXBase getSLXConnector(string caller) {
			// When both session connectors are of this kind, the target wins; when neither is, the
			// call fails with an error naming the calling function. The three helpers below follow
			// the same order.
			if (targConnector is ConnectorSLXBase) {
				return (ConnectorSLXBase)targConnector;
			} else if (sourceConnector is ConnectorSLXBase) {
				return (ConnectorSLXBase)sourceConnector;
			} else {
				throw new MVException(MVErrors.F_NOSLXCONNECTOR, new Object[]{caller});
			}
		}
		private static ConnectorMSCRM getMSCRMConnector(string caller) {
			if (targConnector is ConnectorMSCRM) {
				return (ConnectorMSCRM)targConnector;
			} else if (sourceConnector is ConnectorMSCRM) {
				return (ConnectorMSCRM)sourceConnector;
			} else {
				throw new MVException(MVErrors.F_NOMSCONNECTOR, new Object[]{caller});
			}
		}
		private static ConnectorSfdc getSFDCConnector(string caller) {
			if (targConnector is ConnectorSfdc) {
				return (ConnectorSfdc)targConnector;
			} else if (sourceConnector is ConnectorSfdc) {
				return (ConnectorSfdc)sourceConnector;
			} else {
				throw new MVException(MVErrors.F_NOSFCONNECTOR, new Object[]{caller});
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
				throw new MVException(MVErrors.F_NOSFCONNECTOR, new Object[]{caller});
			}
		}

		/// <summary>
		/// Starts each record with new record variables and raises recNo, so the first record after
		/// startSession is 1.
		/// </summary>
		public static void startRecord() {
			// Record variables are replaced before the counter moves, so nothing stored for one
			// record is visible while the next one is processed.
			recVars = new SortedList();
			recNo++;
		}

		public static void resetRecSplit () {
			// Starts at 1 rather than 0 because the counter holds the number of the current pass,
			// and the first pass is pass 1.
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
			// Patterns come from the shared regex cache, so one pattern used on every record is
			// compiled once instead of once per call.
			Regex findre = IPRegexCache.getIPRegex().getRegex(pattern);
			// Values below -1 are folded into 0, so they also mean "last match".
			if (matchNo < -1) {
				matchNo = 0;
			}
			Match mtch;
			// The first match is read with a single Match call, so the full collection of matches
			// is only built for the other cases.
			if (matchNo == 1) {
				// Match never returns null; when nothing matches it returns a failed match whose
				// Value is "", so the no-match result for 1 is "" as well.
				mtch = findre.Match (source);
			} else {
				MatchCollection mcl = findre.Matches(source);
				if (mcl.Count == 0) {
					mtch = null;
				} else if (matchNo == 0) {
					// Example: three matches and matchNo 0 make matchNo 3, which selects mcl[2],
					// the last match.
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
					// For matchNo from 2 up to the match count, the number counts from 1 and the
					// collection from 0, hence the minus one.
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

			// The argument count sits above the arguments on the stack and is taken off first.
			numArgs = Func.popInt (stack);
			// With 4 arguments the maximum is popped first, and the count is dropped to 3 so that
			// one arity check covers both forms.
			if (numArgs == 4) {
				numArgs -= 1;
				maxRepCount = Func.popInt (stack);
				// Any other negative maximum is passed to Regex.Replace unchanged, and that method
				// rejects counts below -1.
				if (maxRepCount == 0) {
					maxRepCount = -1;
				}
			}
			if (numArgs != 3) {
				throw new MVException (2500, new Object[] {myName, "3 or 4", numArgs});
			}
			// The arguments come off in reverse of the order they were written, so replacement,
			// pattern and source are popped in that order.
			replace = Func.popStr (stack);
			pattern = Func.popStr (stack);
			source  = Func.popStr (stack);

			// The replacement follows Regex.Replace substitution syntax, so "$1" inserts the first
			// group and a literal dollar sign has to be written "$$".
			return IPRegexCache.getIPRegex().getRegex(pattern).Replace(source, replace, maxRepCount);
		}
		
		private static string pads (int count, char chr) {
			// Builds count copies of chr; a count of 0 gives "", which is the usual case for
			// realTrim's default padding.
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
			// Trim with no arguments strips every character that char.IsWhiteSpace accepts, tabs
			// and line breaks included, before any padding is added.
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
			
			// ToUpper uses the casing rules of the current culture, so the result can depend on
			// the culture of the machine that runs it.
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
			
			// ToLower uses the current culture's casing rules, like ucase above.
			return source.ToLower();
		}

		private static string realPcase(Stack stack, string myName)
        {
			int numArgs = Func.popInt (stack);
			if (numArgs != 1) {
				throw new MVException (2500, new Object[] {myName, "1", numArgs});
			}
			// Only the count is checked here; the string itself goes to IPRegexCache.ProperCase
			// unchanged.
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
			// Each pass pops one argument as text and adds its length, so the order of the pops
			// does not affect the total.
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
			// A null or empty source gives "" at once, before Trim or ToLower could be called on
			// it.
			if (source == null || source.Length < 1) {
				return "";
			}
			// Trimming first means the result never starts with whitespace, since state 1 only
			// writes whitespace after it has written a letter or digit.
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
						// Punctuation and symbols fall through both tests without changing the
						// state, so "a-b" gives "ab" while "a b" keeps its blank.
						if (Char.IsLetterOrDigit (chr)) {
							result.Append (chr);
						} else if (Char.IsWhiteSpace (chr)) {
							result.Append (chr);
							st = 2;
						}
						break;
					case 2:
						// In state 2 whitespace and punctuation are both skipped, and the first
						// letter or digit both returns to state 1 and is written out.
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
			// Example: "Lee/Ann Marie" splits into "Lee", "Ann" and "Marie", and runs of
			// separators give no empty words because of RemoveEmptyEntries.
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
				// Lower-casing first lets the switch list lower-case letters only, and the first
				// letter is stored in its lower-case form.
				source = new StringBuilder (strToSoundex.ToLower());
				len = source.Length;
				// The "0000" start supplies the padding, so a short word such as "lee" keeps its
				// trailing zeros and gives "l000".
				result = new StringBuilder ("0000");
				chr = source[0];
				encodeFlag = false;
				encode = ' ';
				lastEncoded = ' ';
				// The first character is copied without being coded, and its code is not
				// remembered: "pfister" gives p, then f writes 1, i repeats 1, s writes 2 and t
				// writes 3, giving "p123".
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
				// No padding is added, so the result is as long as the first letter plus the
				// number of code changes.
				result = new StringBuilder (len);
				chr = source[0];
				result.Append(chr);
				for (i = 1, j = 1; j < len; j++) {
					chr = source[j];
					// Unlike realSoundex, the flag is reset for every character, so letters
					// without a code add nothing; because they also leave lastEncoded alone,
					// "carr" gives "c9" with a single 9.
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
					// Example: "bobby" gives b, then b writes 1, the second b is the same code and
					// is skipped, and y has no code, so the result is "b1".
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
			
			// Upper case never reaches the switch. Digits, blanks and punctuation go to the
			// default branch, match no inner case and add nothing, though they still become
			// c_term.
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
						// These letters are copied every time, even when doubled, because they
						// never reach the repeated-letter check in the default branch: "hill"
						// gives "hll".
						result.Append(chr);
						break;
					case 'a':
					case 'e':
					case 'i':
					case 'o':
					case 'u':   /* Rule A */
						// initial_term is only true for the first character, so "ava" keeps its
						// first vowel only and gives "af".
						if(initial_term) {
							result.Append(chr);
						}
						break;
					default:
						// last_chr only turns true at the final index, and every lookahead below
						// checks it before reading source[i+1].
						if(i == source.Length - 1) {
							last_chr = true;
						}
						// A letter equal to the one before it is skipped, except c, which goes to
						// its own branch even when doubled.
						if(chr != 'c' && chr != c_term) {
							switch(chr) {
								case 'b' :    /* Rule F */
									if(!last_chr) {
										result.Append(chr);
									}
									break;
								case 'd' :
									if(!last_chr) {
										// Example: "edge" gives e, then d followed by g and e
										// gives j, and the g before e gives j again, so "ejj".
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
										// g followed by n or h adds nothing, so the g of "gnome"
										// is silent; g before e, i or y gives j, and otherwise k.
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
										// An h at the very end of the text adds nothing, since
										// this branch writes only when last_chr is false.
										chr1 = source[i+1];
										// silent after a vowel unless a vowel follows
										if(chr1 != 'a' && chr1 != 'e' && chr1 != 'i' && chr1 != 'o' && chr1 != 'u') {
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
										} else {
											result.Append('h');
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
										// "ph" gives f for the p, and the h is then coded on its
										// own turn: "phil" gives "fhl" because the h is followed
										// by a vowel.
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
										// "sh" gives x, "sio" and "sia" give x, and everything
										// else gives s, including an s that is the last character.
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
										// "th" gives 0, "tio" and "tia" give x, and any other t
										// gives t: "thomas" gives "0hms".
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
										// w and y are kept only when a vowel follows or they end
										// the text, so the w of "hawk" adds nothing.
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
									// x is the only letter that becomes two codes.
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
							// c reads ahead like d and t: "cia" gives x, "ci", "ce" and "cy" give
							// s, "ch" gives k after an s and x otherwise, and any other c or a
							// final c gives k.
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
			// Both updates run after every character, whichever branch it took, so c_term always
			// holds the character just read.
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
				// For a findNoteNo of 1 or more the loop stops at that header. A negative
				// findNoteNo is never reached, so the search runs until the headers are used up
				// and the result is "".
				noteNo++;
			} while (noteNo != findNoteNo);
			
			// The note ends where the next header starts. Without a next header it runs to the end
			// of the buffer.
			int nextNotePos = findNextHdr(notesData, pos + 1);
			if (nextNotePos == -1) {
				nextNotePos = notesData.Length;
			}
			// The whole buffer is turned into a string before the slice is taken, so the slice
			// comes out as a new string and the buffer is left unchanged.
			return notesData.ToString().Substring(pos, nextNotePos - pos);
		}


		/// <summary>
		/// Pops the argument count, checks it against min and max, and returns the arguments,
		/// evaluated from first to last.
		/// </summary>
		private static object[] popArgs(Stack stack, string myName, int min, int max) {
			// The count is checked before anything is evaluated, so a call with the wrong number
			// of arguments fails without running any of them.
			int numArgs = Func.popInt(stack);
			if (numArgs < min || numArgs > max) {
				// Examples: min 1 and max 1 give "1", min 2 and max 4 give "2 to 4", and min 1
				// with int.MaxValue gives "at least 1".
				string expect = min == max ? min.ToString() : (max == int.MaxValue ? "at least " + min : min + " to " + max);
				throw new MVException(MVErrors.F_BADARGCOUNT, new Object[] {myName, expect, numArgs});
			}
			// taken off last first, evaluated in call order
			Stack[] argExprs = new Stack[numArgs];
			for (int n = numArgs - 1; n >= 0; n--) {
				argExprs[n] = MathEvaluator.popExpr(stack);
			}
			object[] args = new object[numArgs];
			// Every argument is evaluated, including ones the function goes on to ignore, so any
			// side effects of the argument expressions happen once each, from left to right.
			for (int n = 0; n < numArgs; n++) {
				args[n] = MathEvaluator.evalTop(argExprs[n]);
			}
			return args;
		}

		private static bool isNullVal(object o) {
			// Only a string equal to NULL_VALUE in any case counts; a null reference or a value of
			// any other type gives false.
			return o is string && ((string) o).Equals("NULL_VALUE", StringComparison.OrdinalIgnoreCase);
		}

		private static object realDoAll(Stack stack, string myName) {
			// Every argument has already been evaluated, in order, by popArgs; returning the last
			// one gives sequencing, for example doAll(sesnum("n", 1), log("x"), "done") returns
			// "done".
			object[] a = popArgs(stack, myName, 1, int.MaxValue);
			return a[a.Length - 1];
		}

		/// <summary>
		/// The lazy if: the false part, the true part and the condition come off unevaluated, and
		/// only the part the condition picks is evaluated.
		/// </summary>
		private static object realIif(Stack stack, string myName) {
			int numArgs = Func.popInt(stack);
			if (numArgs != 3) {
				throw new MVException(MVErrors.F_BADARGCOUNT, new Object[] {myName, "3", numArgs});
			}
			Stack falsePart = MathEvaluator.popExpr(stack);
			// The pops must stay interleaved with the expression pops exactly like this; one pop
			// too many or too few misaligns every later entry on the stack.
			stack.Pop();	// IIF_TRUE
			Stack truePart = MathEvaluator.popExpr(stack);
			stack.Pop();	// IIF_BOOL
			bool cond = Func.popBool(stack, myName);
			stack.Pop();	// IIF_END
			// Only the chosen part is evaluated, so the errors and side effects of the other part
			// never happen, for example iif(isBlank(x), "", dbSelect(...)).
			return MathEvaluator.evalTop(cond ? truePart : falsePart);
		}

		private static object realFindF(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 4);
			// Defaults are match 1 and a comma separator; the separator is only used when the
			// match number is -1.
			return realFind(Func.toStr(a[0]), Func.toStr(a[1]), a.Length > 2 ? Func.toInt(a[2]) : 1, a.Length > 3 ? Func.toStr(a[3]) : ",");
		}

		private static object realFindAll(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 3);
			return realFind(Func.toStr(a[0]), Func.toStr(a[1]), -1, a.Length > 2 ? Func.toStr(a[2]) : ",");
		}

		private static object realFindWord(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 2);
			// Regex.Escape makes the word match literally, so dots or brackets in it are not read
			// as pattern syntax; this pattern is built on every call and does not come from the
			// cache.
			return Regex.IsMatch(Func.toStr(a[0]), "\\b" + Regex.Escape(Func.toStr(a[1])) + "\\b", RegexOptions.IgnoreCase);
		}

		private static object realFindLine(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 3);
			string source = Func.toStr(a[0]);
			int matchNo = a.Length > 2 ? Func.toInt(a[2]) : 1;
			Regex re = IPRegexCache.getIPRegex().getRegex(Func.toStr(a[1]));
			// "\r\n" is listed first so that a CRLF pair splits once; otherwise an empty line
			// would appear between the carriage return and the line feed.
			foreach (string line in source.Split(new string[] {"\r\n", "\n", "\r"}, StringSplitOptions.None)) {
				// matchNo only drops when a line matches, because && stops early on a failed
				// match. With 2, the first matching line brings it to 1 and the second to 0 and is
				// returned; 0 or a negative number returns the first matching line.
				if (re.IsMatch(line) && --matchNo <= 0) {
					return line;
				}
			}
			return "";
		}

		private static object realMatches(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 2);
			// Note the argument order: the source comes first and the pattern second, the reverse
			// of how the regex is fetched.
			return IPRegexCache.getIPRegex().getRegex(Func.toStr(a[1])).IsMatch(Func.toStr(a[0]));
		}

		private static object realContains(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 2);
			// An empty search text is found at position 0, so contains(anything, "") is TRUE.
			return Func.toStr(a[0]).IndexOf(Func.toStr(a[1]), StringComparison.OrdinalIgnoreCase) >= 0;
		}

		private static object realStrtran(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 3, 3);
			string find = Func.toStr(a[1]);
			// String.Replace throws on an empty search string, so an empty find returns the source
			// unchanged instead.
			return find.Length == 0 ? Func.toStr(a[0]) : Func.toStr(a[0]).Replace(find, Func.toStr(a[2]));
		}

		private static object realWord(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 3);
			// A given separator string is a set of single characters: word("a;b,c", 2, ";,") gives
			// "b". Example with the defaults: word("one  two three", 0) gives "three" and
			// word(..., 5) gives "".
			char[] seps = a.Length > 2 ? Func.toStr(a[2]).ToCharArray() : new char[] {' ', '\t', '\r', '\n'};
			string[] words = Func.toStr(a[0]).Split(seps, StringSplitOptions.RemoveEmptyEntries);
			int n = Func.toInt(a[1]);
			if (n == 0) {
				n = words.Length;
			}
			// Numbers below 0 or past the word count give "" rather than an error.
			return n >= 1 && n <= words.Length ? words[n - 1] : "";
		}

		/// <summary>
		/// The one-argument string functions, told apart by name.
		/// </summary>
		private static object realStr1(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 1, 1);
			string s = Func.toStr(a[0]);
			switch (myName) {
				case "htmlencode": return HttpUtility.HtmlEncode(s);
				case "htmldecode": return HttpUtility.HtmlDecode(s);
				case "strtobase64": return Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
				// Text that is not valid base64 makes Convert.FromBase64String throw a
				// FormatException.
				case "base64tostr": return Encoding.UTF8.GetString(Convert.FromBase64String(s));
				case "ltrim": return s.TrimStart();
				case "rtrim": return s.TrimEnd();
				case "hexstr": return realHexStr(s, "");
				case "unhexstr": {
					// Two hex digits make one byte, so an odd final digit is ignored: "41424"
					// gives "AB". A character that is not a hex digit makes Convert.ToByte throw.
					byte[] bytes = new byte[s.Length / 2];
					for (int n = 0; n < bytes.Length; n++) {
						bytes[n] = Convert.ToByte(s.Substring(n * 2, 2), 16);
					}
					return Encoding.UTF8.GetString(bytes);
				}
				// Example: it's becomes it''s, the form a single-quoted SQL literal expects.
				case "safestr": return s.Replace("'", "''");
				// script and style blocks go first with their contents, and the \1 back-reference
				// makes the closing tag match the opening one. Every other tag goes next, and
				// entities are decoded last, so "&lt;b&gt;" survives as the text "<b>".
				case "striphtml": return HttpUtility.HtmlDecode(Regex.Replace(Regex.Replace(s, "<(script|style)[^>]*>.*?</\\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase), "<[^>]*>", ""));
				case "striprtf": return realStripRtf(s);
				// Every non-digit goes, so an extension's digits stay joined to the number:
				// "555-0100 x12" gives "555010012".
				case "stripphno": return Regex.Replace(s, "[^0-9]", "");
				case "norm": return realNorm(s);
				case "normfast": return s.Trim().ToLower();
				// Example: "Foo Bar-1" normalises to "foo bar1", and removing the blank gives
				// "foobar1".
				case "normcomp": return realNorm(s).Replace(" ", "");
				case "soundex": return realSoundex(s);
				case "soundexeach": return realSoundexComb(s, false);
				case "refsoundex": return realRefSoundex(s);
				case "refsoundexeach": return realSoundexComb(s, true);
				case "metaphone": return realMetaphone(s);
				// Any name not listed above ends up here; the words are split on blanks and '/' as
				// in realSoundexComb and their codes are joined with no separator.
				default: {	// metaphonecomb
					StringBuilder sb = new StringBuilder();
					foreach (string w in s.Split(new char[] {' ', '/'}, StringSplitOptions.RemoveEmptyEntries)) {
						sb.Append(realMetaphone(w));
					}
					return sb.ToString();
				}
			}
		}

		private static string realHexStr(string s, string sep) {
			StringBuilder sb = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(s)) {
				// Each byte adds two characters, so a non-empty builder means at least one byte
				// has been written and a separator is due. Example: "Aé" with "-" gives
				// "41-C3-A9", since é is two bytes in UTF-8.
				if (sb.Length > 0) {
					sb.Append(sep);
				}
				sb.Append(b.ToString("X2"));
			}
			return sb.ToString();
		}

		private static object realHexStrFmt(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 2);
			return realHexStr(Func.toStr(a[0]), Func.toStr(a[1]));
		}

		/// <summary>
		/// Text of RTF: drops the groups that hold no text ({\*...}, fonts, colours, pictures),
		/// control words and braces; \par and \line become line breaks.
		/// </summary>
		private static string realStripRtf(string rtf) {
			// Text that does not start with an RTF header is returned as it is, so striprtf can be
			// applied to fields that are sometimes plain text.
			if (!rtf.TrimStart().StartsWith("{\\rtf")) {
				return rtf;
			}
			StringBuilder sb = new StringBuilder();
			// Each opening brace saves the current skipping state and each closing brace restores
			// it, so skipping started inside a group such as {\fonttbl ...} ends with that group's
			// closing brace.
			Stack skip = new Stack();
			bool skipping = false;
			for (int n = 0; n < rtf.Length; n++) {
				char c = rtf[n];
				if (c == '{') {
					skip.Push(skipping);
				} else if (c == '}') {
					// A closing brace with nothing saved turns skipping off rather than throwing.
					skipping = skip.Count > 0 && (bool) skip.Pop();
				} else if (c == '\\') {
					// The three alternatives are: a control word with an optional numeric
					// parameter, plus the single space that ends it; a \'hh hex escape; and a
					// one-character control symbol. Only lower-case control words are recognised.
					Match m = Regex.Match(rtf.Substring(n), "^\\\\([a-z]+)(-?\\d+)? ?|^\\\\'([0-9a-fA-F]{2})|^\\\\(.)");
					string word = m.Groups[1].Value;
					if (m.Groups[3].Success) {
						// The two hex digits become the Unicode character with that number, from
						// U+0000 to U+00FF.
						if (!skipping) sb.Append((char) Convert.ToInt32(m.Groups[3].Value, 16));
					} else if (m.Groups[4].Success) {
						// \* marks a group whose contents are not text, so the rest of that group
						// is skipped.
						if (m.Groups[4].Value == "*") skipping = true;
						else if (!skipping && "\\{}".IndexOf(m.Groups[4].Value) >= 0) sb.Append(m.Groups[4].Value);
					} else if (word == "fonttbl" || word == "colortbl" || word == "stylesheet" || word == "pict" || word == "info") {
						skipping = true;
					} else if (!skipping && (word == "par" || word == "line")) {
						sb.Append("\r\n");
					} else if (!skipping && word == "tab") {
						sb.Append('\t');
					}
					// The index moves past the whole match. When nothing matched, for example a
					// backslash at the very end of the text, Math.Max keeps the step at one so the
					// loop still moves forward.
					n += Math.Max(m.Length, 1) - 1;
				} else if (!skipping && c != '\r' && c != '\n') {
					sb.Append(c);
				}
			}
			return sb.ToString().Trim();
		}

		private static object realBase64ToBin(Stack stack, string myName) {
			return Convert.FromBase64String(Func.toStr(popArgs(stack, myName, 1, 1)[0]));
		}

		private static object realByte2Str(Stack stack, string myName) {
			// The argument has to be a byte array already, as base64tobin returns; any other value
			// makes the cast throw.
			return Encoding.UTF8.GetString((byte[]) popArgs(stack, myName, 1, 1)[0]);
		}

		private static object realBin2Base64(Stack stack, string myName) {
			return Convert.ToBase64String((byte[]) popArgs(stack, myName, 1, 1)[0]);
		}

		private static object realLeftRight(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 2);
			string s = Func.toStr(a[0]);
			// The count is clamped to between 0 and the length: left("abc", 5) gives "abc" and
			// right("abc", -1) gives "".
			int n = Math.Max(0, Math.Min(Func.toInt(a[1]), s.Length));
			return myName == "left" ? s.Substring(0, n) : s.Substring(s.Length - n);
		}

		private static object realMid(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 3);
			string s = Func.toStr(a[0]);
			// A start below 1 counts as 1. Example: mid("abcdef", 3, 2) gives "cd", mid("abc", 0)
			// gives "abc", and a start past the end gives "".
			int start = Math.Max(1, Func.toInt(a[1])) - 1;
			if (start >= s.Length) {
				return "";
			}
			int count = a.Length > 2 ? Func.toInt(a[2]) : s.Length;
			return s.Substring(start, Math.Max(0, Math.Min(count, s.Length - start)));
		}

		private static object realSubstr(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 3);
			string s = Func.toStr(a[0]);
			int start = Func.toInt(a[1]);
			// Unlike mid, substr does not clamp. substr("abc", 2, 3) throws because it would need
			// a fourth character, while substr("abc", 4) gives "" because its default count is 0.
			int count = a.Length > 2 ? Func.toInt(a[2]) : s.Length - start + 1;
			if (start < 1 || count < 0 || start - 1 + count > s.Length) {
				throw new MVException(MVErrors.F_STRINGINDEX, new Object[] {s, start, count});
			}
			return s.Substring(start - 1, count);
		}

		private static object realPad(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 3);
			string s = Func.toStr(a[0]);
			int len = Func.toInt(a[1]);
			// Only the first character of the third argument is used, and an empty third argument
			// falls back to a space.
			char c = a.Length > 2 && Func.toStr(a[2]).Length > 0 ? Func.toStr(a[2])[0] : ' ';
			// Padding never shortens: a source already at or over the length is returned whole.
			if (s.Length >= len) {
				return s;
			}
			switch (myName) {
				case "padl": return s.PadLeft(len, c);
				case "padr": return s.PadRight(len, c);
				// The extra character of an odd gap goes to the right: pad("ab", 5, "*") pads the
				// left to 3 for "*ab", then the right to 5 for "*ab**".
				default: return s.PadLeft(s.Length + (len - s.Length) / 2, c).PadRight(len, c);
			}
		}

		/// <summary>
		/// Proper case, then each word found in the pcase table is written as the table has it
		/// (e.g. McDonald, IBM).
		/// </summary>
		private static object realPcaseFix(Stack stack, string myName) {
			string result = IPRegexCache.ProperCase(Func.toStr(popArgs(stack, myName, 1, 1)[0]));
			Tables t = IPConfigData.getIPConfigData().getTables();
			if (t.pcase != null) {
				foreach (object o in t.pcase) {
					// Name table entries replace a word with their own spelling and map table
					// entries with their replaceWith text; an entry of any other type, or one with
					// an empty word, is skipped.
					string word = o is NameTableEntry ? ((NameTableEntry) o).lookFor : (o is MapTableEntry ? ((MapTableEntry) o).lookFor : null);
					string with = o is MapTableEntry ? ((MapTableEntry) o).replaceWith : word;
					if (!String.IsNullOrEmpty(word)) {
						// Matching is on whole words and ignores case, and entries are applied in
						// table order, so a later entry sees the text as earlier entries left it.
						// Dollar signs are doubled so the replacement text is not read as a group
						// reference.
						result = Regex.Replace(result, "\\b" + Regex.Escape(word) + "\\b", with.Replace("$", "$$"), RegexOptions.IgnoreCase);
					}
				}
			}
			return result;
		}

		private static object realChr(Stack stack, string myName) {
			// The cast keeps only the low 16 bits of the number, so 65 gives "A".
			return ((char) Func.toInt(popArgs(stack, myName, 1, 1)[0])).ToString();
		}

		private static object realAsc(Stack stack, string myName) {
			string s = Func.toStr(popArgs(stack, myName, 1, 1)[0]);
			// Returns the UTF-16 code unit as a double, and 0 for an empty string.
			return s.Length == 0 ? 0.0 : (double) s[0];
		}

		private static object realAt(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 3);
			string find = Func.toStr(a[0]), s = Func.toStr(a[1]);
			int occurrence = a.Length > 2 ? Func.toInt(a[2]) : 1;
			int pos = -1;
			// Each search starts one character after the previous hit. Example: at("a", "banana",
			// 2) finds index 1, then index 3, and returns 4. An occurrence of 0 or less never
			// searches and returns 0.
			for (int n = 0; n < occurrence; n++) {
				pos = s.IndexOf(find, pos + 1, StringComparison.Ordinal);
				if (pos < 0) {
					break;
				}
			}
			return (double) (pos + 1);
		}

		private static object realAtAny(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 2);
			// The first argument is a set of characters, so atany("-/", "12/05") gives 3; an empty
			// set finds nothing and gives 0.
			return (double) (Func.toStr(a[1]).IndexOfAny(Func.toStr(a[0]).ToCharArray()) + 1);
		}

		private static object realRat(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 2);
			return (double) (Func.toStr(a[1]).LastIndexOf(Func.toStr(a[0]), StringComparison.Ordinal) + 1);
		}

		private static object realLtrimPad(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 1, 2);
			// The pad character defaults to "0": "000120" gives "120" and "0000" gives "". An
			// empty second argument passes no characters to TrimStart, which then trims leading
			// white space instead.
			string c = a.Length > 1 ? Func.toStr(a[1]) : "0";
			return Func.toStr(a[0]).TrimStart(c.ToCharArray());
		}

		/// <summary>
		/// US numbers: 10 digits (11 with a leading 1) as (999) 999-9999, 7 digits as 999-9999, an
		/// extension kept as " x123". Anything else is returned as it is.
		/// </summary>
		private static object realUsPhFmt(Stack stack, string myName) {
			string orig = Func.toStr(popArgs(stack, myName, 1, 1)[0]);
			string ph = orig;
			string extn = "";
			if (Utils.phHasExtnDesignator(ph)) {
				// The extension starts after the last x, X or #, and it is kept as written apart
				// from a " x" in front.
				int pos = ph.LastIndexOfAny(new char[] {'x', 'X', '#'});
				extn = " x" + ph.Substring(pos + 1).Trim();
				ph = ph.Substring(0, pos);
			}
			string digits = Regex.Replace(ph, "[^0-9]", "");
			// An eleven-digit number starting with 1 loses that 1, so "1-555-010-2000 x12" gives
			// "(555) 010-2000 x12".
			if (digits.Length == 11 && digits[0] == '1') {
				digits = digits.Substring(1);
			}
			if (digits.Length == 10) {
				return "(" + digits.Substring(0, 3) + ") " + digits.Substring(3, 3) + "-" + digits.Substring(6) + extn;
			}
			if (digits.Length == 7) {
				return digits.Substring(0, 3) + "-" + digits.Substring(3) + extn;
			}
			// Any other number of digits returns the original text, extension included, with
			// nothing changed.
			return orig;
		}

		/// <summary>
		/// Part of a phone number split into its digit groups: 0 the international code (found in
		/// the country code tables, "" without a +, 00 or 011 prefix), 1 the area code, 2 the rest of
		/// the number, 3 the extension.
		/// </summary>
		private static object realParsePh(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 2);
			string ph = Func.toStr(a[0]).Trim();
			int part = Func.toInt(a[1]);
			string extn = "";
			if (Utils.phHasExtnDesignator(ph)) {
				int pos = ph.LastIndexOfAny(new char[] {'x', 'X', '#'});
				// Only the digits of the extension are kept, unlike usphfmt, which keeps its text.
				extn = Regex.Replace(ph.Substring(pos + 1), "[^0-9]", "");
				ph = ph.Substring(0, pos);
			}
			string intl = "";
			if (Utils.phHasIntlDesignator(ph)) {
				// A leading "+" or "011" is removed, and any other international prefix is taken
				// to be two characters long.
				ph = ph.StartsWith("+") ? ph.Substring(1) : (ph.StartsWith("011") ? ph.Substring(3) : ph.Substring(2));
				string digits = Regex.Replace(ph, "[^0-9]", "");
				// Prefixes of one, two and three digits are tried in turn, and a later match
				// overwrites an earlier one, so the longest prefix found in the country code
				// tables wins.
				for (int n = 1; n <= 3 && n <= digits.Length; n++) {
					if (Utils.phMatchIntlCode(digits.Substring(0, n))) {
						intl = digits.Substring(0, n);
					}
				}
				int skip = intl.Length;
				int i = 0;
				// Skips as many digits as the country code has, stepping over blanks and
				// punctuation between them. Example: "44 (20) ..." with code "44" leaves " (20)
				// ...".
				while (skip > 0 && i < ph.Length) {
					if (Char.IsDigit(ph[i])) skip--;
					i++;
				}
				ph = ph.Substring(i);
			}
			ArrayList groups = Utils.phSplit(ph);
			// The first group counts as the area code only when there are at least two groups; a
			// single group goes entirely to part 2.
			string area = groups.Count > 1 ? (string) groups[0] : "";
			StringBuilder rest = new StringBuilder();
			for (int n = groups.Count > 1 ? 1 : 0; n < groups.Count; n++) {
				rest.Append((string) groups[n]);
			}
			switch (part) {
				case 0: return intl;
				case 1: return area;
				case 2: return rest.ToString();
				case 3: return extn;
				// The whole number is parsed before the part is checked, so a bad part number
				// fails only after all the parsing work.
				default: throw new MVException(MVErrors.F_BADARGVAL, new Object[] {myName, "0, 1, 2 or 3"});
			}
		}

		private static object realCrlf(Stack stack, string myName) {
			popArgs(stack, myName, 0, 0);
			return "\r\n";
		}

		private static object realIsX(Stack stack, string myName) {
			object v = popArgs(stack, myName, 1, 1)[0];
			switch (myName) {
				// NULL_VALUE counts as blank, and so does text made only of white space.
				case "isBlank": return isNullVal(v) || Func.toStr(v).Trim().Length == 0;
				case "notBlank": return !(isNullVal(v) || Func.toStr(v).Trim().Length == 0);
				case "isNull": return isNullVal(v);
				case "isNum": {
					double d;
					// Strings are parsed with invariant rules that allow a sign, a decimal point
					// and an exponent but no thousands separator, so "1e3" is a number and "1,000"
					// is not.
					return v is double || v is decimal || (v is string && Double.TryParse(((string) v).Trim(), NumberStyles.Float, m_InvNumFmtInfo, out d));
				}
				// [^\W\d_] means a word character that is neither a digit nor an underscore, that
				// is, a letter: "12a" is TRUE and "123" is FALSE. Any name not listed above,
				// isText among them, is handled here.
				default: return v is string && !isNullVal(v) && Regex.IsMatch((string) v, "[^\\W\\d_]");
			}
		}

		private static object realInUI(Stack stack, string myName) {
			popArgs(stack, myName, 0, 0);
			return m_uiActive;
		}

		private static object realPeriod(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 3);
			// Subtracting the first date from the second means a later second date gives a
			// positive result. Any unit not listed, including none, counts days.
			TimeSpan ts = Func.toDate(a[1]) - Func.toDate(a[0]);
			switch (a.Length > 2 ? Func.toStr(a[2]).ToLower() : "d") {
				case "h": return ts.TotalHours;
				case "n": return ts.TotalMinutes;
				case "s": return ts.TotalSeconds;
				case "w": return ts.TotalDays / 7;
				// Months and years count calendar boundaries and ignore the day, so from the last
				// day of one month to the first of the next "m" gives 1 while "d" gives 1 as well.
				case "m": return (double) ((Func.toDate(a[1]).Year - Func.toDate(a[0]).Year) * 12 + Func.toDate(a[1]).Month - Func.toDate(a[0]).Month);
				case "y": return (double) (Func.toDate(a[1]).Year - Func.toDate(a[0]).Year);
				default: return ts.TotalDays;
			}
		}

		private static object realDate(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 0, 3);
			if (a.Length == 0) {
				// DateTime.Today is today's local date with the time set to midnight.
				return DateTime.Today;
			}
			// One or two arguments pass popArgs, which allows 0 to 3, and are rejected only here,
			// after they have been evaluated.
			if (a.Length != 3) {
				throw new MVException(MVErrors.F_BADARGCOUNT, new Object[] {myName, "0 or 3", a.Length});
			}
			// An impossible date such as month 13 makes the DateTime constructor throw an
			// ArgumentOutOfRangeException.
			return new DateTime(Func.toInt(a[0]), Func.toInt(a[1]), Func.toInt(a[2]));
		}

		private static object realNow(Stack stack, string myName) {
			// The name decides both the arity and the clock: the names starting with "nowstr"
			// accept a format, and the names ending in "utc" read the UTC clock.
			object[] a = popArgs(stack, myName, 0, myName.StartsWith("nowstr") ? 1 : 0);
			DateTime now = myName.EndsWith("utc") ? DateTime.UtcNow : DateTime.Now;
			if (!myName.StartsWith("nowstr")) {
				return now;
			}
			// Invariant format information keeps English names and "/" as the date separator, so
			// the text is the same on every machine.
			return now.ToString(a.Length > 0 ? Func.toStr(a[0]) : "yyyy/MM/dd HH:mm:ss", m_InvDateFmtInfo);
		}

		/// <summary>
		/// The one-argument date functions, told apart by name.
		/// </summary>
		private static object realDatePart(Stack stack, string myName) {
			DateTime d = Func.toDate(popArgs(stack, myName, 1, 1)[0]);
			switch (myName) {
				// A date of unspecified kind, which parsed dates usually are, is treated as local
				// time by ToUniversalTime.
				case "d2utc": return d.ToUniversalTime();
				case "dtos": return d.ToString("yyyyMMdd", m_InvDateFmtInfo);
				case "date2unix": return (double) d.ToUnixTimestamp();
				case "wkday": return m_CurDateFmtInfo.GetDayName(d.DayOfWeek);
				// DayOfWeek numbers Sunday 0, so adding one gives Sunday 1 through Saturday 7.
				case "dow": return (double) ((int) d.DayOfWeek + 1);
				case "dom": case "day": return (double) d.Day;
				case "doy": return (double) d.DayOfYear;
				// The week rule and the first day of the week come from the culture captured at
				// start-up, so the same date can give different week numbers on machines with
				// different cultures.
				case "woy": return (double) m_CurCalendar.GetWeekOfYear(d, m_CurDateFmtInfo.CalendarWeekRule, m_CurDateFmtInfo.FirstDayOfWeek);
				case "moy": return m_CurDateFmtInfo.GetMonthName(d.Month);
				case "year": return (double) d.Year;
				case "month": return (double) d.Month;
				// "d" is the short date pattern of the captured current culture; ctod parses with
				// the same culture.
				default: return d.ToString("d", m_CurDateFmtInfo);	// dtoc
			}
		}

		private static object realD2s(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 1, 2);
			// Without a format the date is written in GlobalVar.DATEFMT, with invariant format
			// information.
			return Func.toDate(a[0]).ToString(a.Length > 1 ? Func.toStr(a[1]) : GlobalVar.DATEFMT, m_InvDateFmtInfo);
		}

		private static DateTime parseDate(string s, string fmt, IFormatProvider culture) {
			DateTime d;
			// Without a format, any form the culture accepts is parsed; with one, the text must
			// match it exactly. The text is trimmed in both cases.
			bool ok = fmt == null ? DateTime.TryParse(s.Trim(), culture, DateTimeStyles.None, out d)
				: DateTime.TryParseExact(s.Trim(), fmt, culture, DateTimeStyles.None, out d);
			if (!ok) {
				// The message shows the format that was asked for, or the culture's short date
				// pattern when none was given; GetFormat returns the DateTimeFormatInfo both for a
				// CultureInfo and for a DateTimeFormatInfo passed as the provider.
				throw new MVException(MVErrors.F_PARSEDATE, new Object[] {s, fmt ?? ((DateTimeFormatInfo) culture.GetFormat(typeof(DateTimeFormatInfo))).ShortDatePattern});
			}
			return d;
		}

		private static object realS2d(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 1, 2);
			// s2d parses with invariant rules, so without a format it does not follow the local
			// short date pattern the way ctod does.
			return parseDate(Func.toStr(a[0]), a.Length > 1 ? Func.toStr(a[1]) : null, m_InvDateFmtInfo);
		}

		private static object realCtod(Stack stack, string myName) {
			string s = Func.toStr(popArgs(stack, myName, 1, 1)[0]);
			return myName == "stod" ? parseDate(s, "yyyyMMdd", m_InvDateFmtInfo) : parseDate(s, null, m_CurDateFmtInfo);
		}

		private static object realLocStod(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 3);
			CultureInfo ci;
			try {
				// An unknown culture name raises CultureNotFoundException, a kind of
				// ArgumentException, which is turned into the parser's own error here.
				ci = CultureInfo.GetCultureInfo(Func.toStr(a[1]));
			} catch (ArgumentException) {
				throw new MVException(MVErrors.F_BADCULTURE, new Object[] {myName});
			}
			DateTime d = parseDate(Func.toStr(a[0]), a.Length > 2 ? Func.toStr(a[2]) : null, ci);
			// A culture carries no time zone, so ToUniversalTime treats the parsed value as local
			// time on the machine running the code.
			return myName == "loc_stodutc" ? d.ToUniversalTime() : d;
		}

		private static object realUnix2Date(Stack stack, string myName) {
			// Casting to long drops any fractional seconds, rounding toward zero.
			return Utils.UnixTimeStampToDateTime((long) Func.toDouble(popArgs(stack, myName, 1, 1)[0]));
		}

		private static object realDateAddMins(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 2);
			// Minutes can be fractional or negative; a negative count moves the date back.
			return Func.toDate(a[0]).AddMinutes(Func.toDouble(a[1]));
		}

		private static object realNumN(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 1, int.MaxValue);
			// A single argument is returned as a number; with more, the name is tested again for
			// each one while the result folds from left to right.
			double result = Func.toDouble(a[0]);
			for (int n = 1; n < a.Length; n++) {
				double d = Func.toDouble(a[n]);
				result = myName == "sum" ? result + d : (myName == "min" ? Math.Min(result, d) : Math.Max(result, d));
			}
			return result;
		}

		private static object realNum2(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 2);
			// The remainder takes the sign of the dividend, so -7 mod 3 gives -1, and a divisor of
			// 0 gives NaN rather than an error.
			return Func.toDouble(a[0]) % Func.toDouble(a[1]);
		}

		private static object realNum1(Stack stack, string myName) {
			double d = Func.toDouble(popArgs(stack, myName, 1, 1)[0]);
			// int truncates toward zero while floor rounds down: for -2.7, int gives -2 and floor
			// gives -3.
			return myName == "ceiling" ? Math.Ceiling(d) : (myName == "floor" ? Math.Floor(d) : Math.Truncate(d));
		}

		/// <summary>
		/// ntos(n, decimals) fixes the decimals; n2s(n, format) takes a .NET number format. Both
		/// write invariant text (point as decimal separator).
		/// </summary>
		private static object realNtos(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 1, 2);
			double d = Func.toDouble(a[0]);
			if (a.Length == 1) {
				// With no second argument the number is written in the general format, using the
				// point as decimal separator.
				return d.ToString(m_InvNumFmtInfo);
			}
			// ntos builds an "F" format from the decimal count, so ntos(3.14159, 2) gives "3.14".
			return d.ToString(myName == "ntos" ? "F" + Func.toInt(a[1]) : Func.toStr(a[1]), m_InvNumFmtInfo);
		}

		private static object realS2n(Stack stack, string myName) {
			object v = popArgs(stack, myName, 1, 1)[0];
			if (myName == "s2int") {
				return (double) Func.toInt(v);
			}
			if (myName == "val") {
				// Reads the longest number at the start of the trimmed text: "12.5kg" gives 12.5,
				// "-.5x" gives -0.5, "1e3m" gives 1000, and "abc" gives 0.
				Match m = Regex.Match(Func.toStr(v).Trim(), "^[-+]?(\\d+\\.?\\d*|\\.\\d+)([eE][-+]?\\d+)?");
				return m.Success ? Double.Parse(m.Value, m_InvNumFmtInfo) : 0.0;
			}
			return Func.toDouble(v);
		}

		/// <summary>
		/// One instance is shared so that repeated calls draw from one sequence rather than making
		/// a new generator each time.
		/// </summary>
		private static readonly Random m_random = new Random();

		private static object realRandom(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 0, 2);
			if (a.Length == 0) {
				return m_random.NextDouble();
			}
			if (a.Length != 2) {
				throw new MVException(MVErrors.F_BADARGCOUNT, new Object[] {myName, "0 or 2", a.Length});
			}
			// Random.Next excludes its upper bound, so the + 1 makes high inclusive: random(1, 6)
			// gives 1 to 6. A low above high + 1 makes Next throw.
			return (double) m_random.Next(Func.toInt(a[0]), Func.toInt(a[1]) + 1);
		}

		private static object realDecimal(Stack stack, string myName) {
			// Only decimaltostring accepts a second argument, its format.
			object[] a = popArgs(stack, myName, 1, myName == "decimaltostring" ? 2 : 1);
			switch (myName) {
				case "decimaltodouble": return (double) Func.toDecimal(a[0]);
				case "decimaltostring": return Func.toDecimal(a[0]).ToString(a.Length > 1 ? Func.toStr(a[1]) : "G", m_InvNumFmtInfo);
				// numbertodecimal and stringtodecimal both end here; the value's own type decides
				// how Func.toDecimal converts it.
				default: return Func.toDecimal(a[0]);
			}
		}

		private static object realDecimal2(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 2);
			decimal l = Func.toDecimal(a[0]), r = Func.toDecimal(a[1]);
			switch (myName) {
				case "adddecimal": return l + r;
				case "subdecimal": return l - r;
				case "muldecimal": return l * r;
				// Dividing a decimal by zero throws DivideByZeroException, unlike mod on doubles,
				// which gives NaN.
				default: return l / r;
			}
		}

		/// <summary>
		/// The list functions work on text lists split by a separator (default ",").
		/// </summary>
		private static object realArr(Stack stack, string myName) {
			// arcount needs 1 argument, arfind 2 and the lookups 3, and each accepts one more: the
			// separator.
			int min = myName == "arcount" ? 1 : (myName == "arfind" ? 2 : 3);
			object[] a = popArgs(stack, myName, min, min + 1);
			// The separator is matched as a whole string, not as a set of characters, so "; "
			// splits only where a semicolon is followed by a blank.
			string[] sep = new string[] {a.Length > min ? Func.toStr(a[min]) : ","};
			if (myName == "arcount") {
				string s = Func.toStr(a[0]);
				// An empty list counts as 0, but empty entries inside a list count: "a,,b" gives
				// 3.
				return (double) (s.Length == 0 ? 0 : s.Split(sep, StringSplitOptions.None).Length);
			}
			if (myName == "arfind") {
				// Array.IndexOf compares with string equality, which is exact and case-sensitive:
				// arfind("b", "a,b,c") gives 2 and arfind("B", "a,b,c") gives 0.
				return (double) (Array.IndexOf(Func.toStr(a[1]).Split(sep, StringSplitOptions.None), Func.toStr(a[0])) + 1);
			}
			string[] keys = Func.toStr(a[1]).Split(sep, StringSplitOptions.None);
			string[] vals = Func.toStr(a[2]).Split(sep, StringSplitOptions.None);
			// For arlookupmult the first argument is itself a list, split with the same separator.
			string[] find = myName == "arlookupmult" ? Func.toStr(a[0]).Split(sep, StringSplitOptions.None) : new string[] {Func.toStr(a[0])};
			StringBuilder sb = new StringBuilder();
			foreach (string f in find) {
				// Pairs are only read up to the shorter of the two lists, so a key with no value
				// at its position is never found.
				for (int n = 0; n < keys.Length && n < vals.Length; n++) {
					if (keys[n].Equals(f)) {
						// Results are joined with the separator: arlookup("b", "a,b,c", "1,2,3")
						// gives "2", and arlookupall("x", "x,y,x", "1,2,3") gives "1,3".
						sb.Append(sb.Length > 0 ? sep[0] : "").Append(vals[n]);
						// Every other lookup keeps only the first hit for each key, and a key that
						// is not found adds nothing: arlookupmult("a,z,c", "a,b,c", "1,2,3") gives
						// "1,3".
						if (myName != "arlookupall") {
							break;
						}
					}
				}
			}
			return sb.ToString();
		}

		private static object realGetGMNote(Stack stack, string myName) {
			object[] a = popArgs(stack, myName, 2, 2);
			// The note number is used as getNote expects: 0 means the last note, and a number past
			// the last note gives "".
			string note = getNote(new StringBuilder(Func.toStr(a[0])), Func.toInt(a[1]));
			if (myName == "getGMNote") {
				return note;
			}
			// the header is "*** TITLE (date) ***"; GoldMine writes the date as MMMM d yyyy at hh:mmtt
			Match m = Regex.Match(note, "^\\*\\*\\* [A-Z_]* \\(([^)]*)\\)");
			DateTime d;
			string dateStr = m.Success ? m.Groups[1].Value.Trim() : "";
			// Both patterns expect an English month name, the day, the year, the word "at" and a
			// time with AM or PM; the hour may have one digit or two, and extra white space is
			// allowed.
			if (!DateTime.TryParseExact(dateStr, new string[] {"MMMM d yyyy 'at' hh:mmtt", "MMMM d yyyy 'at' h:mmtt"}, m_InvDateFmtInfo, DateTimeStyles.AllowWhiteSpaces, out d)) {
				// A missing header or an unreadable date both end here, and the error carries the
				// date text and the full notes argument.
				throw new MVException(MVErrors.F_NOGMDATE, new Object[] {dateStr, Func.toStr(a[0])});
			}
			return d;
		}
		
	}
}

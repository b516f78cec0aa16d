/*
 * Maps integer error codes to message templates and formats them with the caller's arguments. The
 * texts live in two static arrays of IntToStr pairs: errMsgs holds the main error text and
 * helpMsgs holds optional guidance for a smaller set of codes. getErrMsgStr and getHelpMsgStr both
 * call getMsgStr, which finds the template through IntToStr.findStr, switches to the default
 * "Error number" text when none is found, and runs String.Format while catching FormatException.
 * getErrMsg splits the errMsgs result into display lines. All state is static and built once by
 * field initialisers in declaration order, so NL has to be assigned before either array is built.
 */
using System;

using System.Windows.Forms;

using System.Diagnostics;


using com.peltatec;
using com.peltatec.inaport;
using com.peltatec.utils;


namespace com.peltatec.inaport.exceptions
{
    /// <summary>
    /// Central table of numbered error codes. Each code maps to a format template in errMsgs and,
    /// for some codes, to a help template in helpMsgs. Callers pass a code plus optional arguments
    /// and get back the formatted text, either as one string or split into lines. The constants act
    /// as stable identifiers, so changing a value changes which text every existing caller
    /// receives.
    /// </summary>
    public class MVErrors
    {
	/// <summary>
	/// Codes are loosely grouped in numeric bands by area: general and IO below 1000, system and
	/// web 1000-1214, GoldMine from 2000, formula functions from 2499, and so on up to 91000. The
	/// bands are a convention only; nothing in this class checks them.
	/// </summary>
	public const int NO_ERROR = 0;
	/// <summary>
	/// Each value here is a C# const, so a compiled caller holds a copy of the number, and a caller
	/// in another assembly keeps the old number until it is rebuilt. The errMsgs template for this
	/// code takes two arguments: {0} says where the unknown switch was met and {1} gives its value.
	/// With only one argument String.Format throws, and getMsgStr returns the raw template followed
	/// by its invalid-parameter note.
	/// </summary>
	public const int SWITCH = 10;
	/// <summary>
	/// The errMsgs template takes two arguments, {0} for the left operand and {1} for the right,
	/// both shown inline on one line.
	/// </summary>
	public const int BADPARMS = 12;
	/// <summary>
	/// The template has no placeholders. String.Format ignores surplus arguments, so any parms
	/// passed with this code have no effect on the text.
	/// </summary>
	public const int BADCREATEPARMS = 20;
	/// <summary>
	/// The template takes {0}, the message whose formatting failed. getMsgStr never raises this
	/// code itself: its own formatting failures append a note to the raw template instead.
	/// </summary>
	public const int BADERRMSGFORMATTING = 22;
	/// <summary>
	/// The template has no placeholders, so it formats the same whether or not parms are supplied.
	/// </summary>
	public const int BADMATERIALISEPARMS = 30;
	/// <summary>
	/// The template takes one argument, {0}, naming what was called.
	/// </summary>
	public const int NOTIMPLEMENTED = 40;
	/// <summary>
	/// Neither errMsgs nor helpMsgs has an entry for 50. If findStr yields null or empty for it,
	/// getErrMsgStr returns the default text, for example "Error number :\n   50", which getErrMsg
	/// splits into two lines.
	/// </summary>
	public const int INTNOTFOUNDININTTOSTR = 50;
	/// <summary>
	/// The errMsgs template takes {0} as the table and {1} as the map. UI_INPUTNOTMAPPEDTOOUTPUT
	/// carries the same wording with a third argument, the row.
	/// </summary>
	public const int INPUTNOTMAPPEDTOOUTPUT = 60;
	/// <summary>
	/// It takes the same two arguments as INPUTNOTMAPPEDTOOUTPUT, table then map. Its helpMsgs
	/// counterpart is keyed by UI_OUTPUTNOTMAPPEDTOINPUT, not by this code.
	/// </summary>
	public const int OUTPUTNOTMAPPEDTOINPUT = 70;
	/// <summary>
	/// The errMsgs template has no placeholders. The UI_INDEXFIELDNOTMAPPED variant instead takes
	/// table and row, and uses {1} twice.
	/// </summary>
	public const int INDEXFIELDNOTMAPPED = 80;
	/// <summary>
	/// The template takes {0}, the system directory value currently in use, which is shown on the
	/// last of its three NL-separated lines.
	/// </summary>
	public const int GMVERSIONUNKNOWN = 90;
	/// <summary>
	/// The template takes {0}, the registry key that was read.
	/// </summary>
	public const int REG_BADKEY = 92;
	/// <summary>
	/// The template takes {0}, the file name. Its "\n\n" break leaves an empty piece that getErrMsg
	/// drops, so for "a.txt" the result is two elements, "File a.txt not found " and "Please try
	/// another file name.".
	/// </summary>
	public const int FILENOTFOUND = 100;
	/// <summary>
	/// The template takes {0}, the path that failed to open, followed by three numbered possible
	/// causes on separate lines.
	/// </summary>
	public const int IOERROR = 110;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int IO_BADENCODING = 112;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int IO_READSTREAM = 114;
	/// <summary>
	/// The template takes two arguments, {0} for the class and {1} for where it was looked for.
	/// </summary>
	public const int CLASSNOTFOUND = 120;
	/// <summary>
	/// It takes two arguments like CLASSNOTFOUND, {0} for the class definition and {1} for the
	/// location searched.
	/// </summary>
	public const int CLASSDEFNOTFOUND = 121;
	/// <summary>
	/// The template takes {0}, the class, and {1}, the file it was loaded from.
	/// </summary>
	public const int INSTANTIATIONERROR = 122;
	/// <summary>
	/// It takes the same two arguments as INSTANTIATIONERROR, class then file.
	/// </summary>
	public const int ILLEGALACCESS = 124;
	/// <summary>
	/// The template takes {0}, the file that failed to open.
	/// </summary>
	public const int IOERROR_LOADINGPROPS = 130;
	/// <summary>
	/// The errMsgs template takes {0}, the save target. This code also has a helpMsgs entry with no
	/// placeholders, so the same parms array can be passed to both lookups.
	/// </summary>
	public const int IOERROR_SAVINGPROPS = 131;
	/// <summary>
	/// The template takes {0}, the file that failed to open.
	/// </summary>
	public const int IOERROR_LOADINGTEXTMAP = 135;
	/// <summary>
	/// The template takes two arguments, {0} for the file and {1} for the version found in it.
	/// </summary>
	public const int PROP_VERSION = 136;
	/// <summary>
	/// The template takes {0}, the property field name that was not recognised.
	/// </summary>
	public const int PROP_FIELDNAME = 137;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int PROP_ERROR = 138;
	/// <summary>
	/// The template takes {0}, the element type that is not known.
	/// </summary>
	public const int PROP_IPVEC_BADELT = 139;
	/// <summary>
	/// The template takes {0}, the bad parameter. It is built with "\n" and "\t" only, never NL, so
	/// getErrMsg yields lines without a trailing '\r' and keeps the tabs inside the elements.
	/// </summary>
	public const int IP_BADPARAMS = 140;
	/// <summary>
	/// The template has no placeholders and breaks lines with "\n" alone.
	/// </summary>
	public const int IP_WRONGVERSION = 141;
	/// <summary>
	/// The template has no placeholders and breaks lines with "\n" alone.
	/// </summary>
	public const int IP_WRONGVERSION98 = 142;
	/// <summary>
	/// The template has no placeholders and is split by "\n" into three lines.
	/// </summary>
	public const int UPDATEGRID_FAIL = 150;
	/// <summary>
	/// The template takes {0}, the profile type, and {1}, the file.
	/// </summary>
	public const int UNKNOWNPROFILETYPE = 155;
	/// <summary>
	/// The template takes {0}, the path being accessed.
	/// </summary>
	public const int SYS_UNAUTHORISEDACCESSEXCEPTION = 1000;
	/// <summary>
	/// The template takes two paths on one line, {0} for the source and {1} for the target.
	/// </summary>
	public const int SYS_IO_COPY_DIRNOTFOUND = 1002;
	/// <summary>
	/// The template takes three arguments: {0} the exception message, {1} the source path and {2}
	/// the target path.
	/// </summary>
	public const int SYS_IO_COPY = 1004;
	/// <summary>
	/// The template takes {0}, the file that could not be copied.
	/// </summary>
	public const int SYS_IO_COPY_NOSRC = 1005;
	/// <summary>
	/// The template takes {0}, the message, and {1}, the target path. The tabs in it stay inside
	/// the single line that getErrMsg returns.
	/// </summary>
	public const int SYS_IO_WRITESTREAM = 1006;
	/// <summary>
	/// It takes the same three arguments as SYS_IO_COPY: message, source path, target path.
	/// </summary>
	public const int SYS_IO_COPYPERM = 1008;
	/// <summary>
	/// It takes the same three arguments as SYS_IO_COPY: message, source path, target path.
	/// </summary>
	public const int SYS_IO_COPYSYSERR = 1010;
	/// <summary>
	/// The template takes {0}, the directory, and prints it between single quotes.
	/// </summary>
	public const int SYS_IO_DIRNOTFOUND = 1012;
	/// <summary>
	/// The template takes {0}, the path, and prints it between '#' marks so that leading or
	/// trailing spaces stay visible.
	/// </summary>
	public const int SYS_IO_FILENOTFOUND = 1014;
	/// <summary>
	/// Like SYS_IO_FILENOTFOUND, it takes {0}, the path, and prints it between '#' marks.
	/// </summary>
	public const int SYS_IO_IOEXCEPTION = 1016;
	/// <summary>
	/// The template takes {0}, the exception message, and {1}, the file path, both on one line.
	/// </summary>
	public const int SYS_IO_SYSEXCEPTION = 1018;
	/// <summary>
	/// The template takes {0}, the message, and {1}, the type, both on one line.
	/// </summary>
	public const int SYS_SOAPHEADEREX = 1200;
	/// <summary>
	/// The template takes a message and a type like SYS_SOAPHEADEREX, but puts NL before the type,
	/// so getErrMsg returns two lines.
	/// </summary>
	public const int SYS_NETWEBEX = 1202;
	/// <summary>
	/// The template takes {0}, the message, and {1}, the type.
	/// </summary>
	public const int SYS_XMLEX = 1204;
	/// <summary>
	/// The template takes {0}, the message, and {1}, the type.
	/// </summary>
	public const int SYS_HTTPWRITE = 1206;
	/// <summary>
	/// The template takes {0}, the exception text.
	/// </summary>
	public const int SYS_SOAPEX = 1208;
	/// <summary>
	/// The template takes {0}, the fault text.
	/// </summary>
	public const int SYS_SERVICEFAULT = 1209;
	/// <summary>
	/// The template takes {0}, the failure detail from the send.
	/// </summary>
	public const int EMAIL_FAIL = 1210;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int EMAIL_NO_SERVER = 1212;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int EMAIL_NO_TOFROM = 1214;
	/// <summary>
	/// The template has no placeholders. It is followed by "\n"+NL, which getErrMsg turns into an
	/// element holding only "\r".
	/// </summary>
	public const int GM_BADSQLLOGON = 2000;
	/// <summary>
	/// The template takes {0}, the DLL that could not be linked.
	/// </summary>
	public const int GM_BADLINKERROR = 2001;
	/// <summary>
	/// The template has no placeholders and uses "\n" and tabs together with NL.
	/// </summary>
	public const int GM_NOTINSTALLED = 2002;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int GM_BDEFAIL = 2010;
	/// <summary>
	/// The template has no placeholders. Its "\n"+NL break leaves a piece holding only "\r", which
	/// getErrMsg keeps.
	/// </summary>
	public const int GM_FINDLICFILE = 2020;
	/// <summary>
	/// The template has no placeholders and lists four lines of causes, each after NL.
	/// </summary>
	public const int GM_LOADLICFILE = 2030;
	/// <summary>
	/// The template takes {0}, the result code returned by the read.
	/// </summary>
	public const int GM_READLICINFO = 2032;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int GM_BADGMLOGON = 2040;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int GM_BADGM5S32DLL = 2050;
	/// <summary>
	/// The template takes three directories in order: {0} system, {1} base, {2} contact set.
	/// </summary>
	public const int GM_BADCONTACTDIR = 2052;
	/// <summary>
	/// It takes the same three directories as GM_BADCONTACTDIR, in the same order.
	/// </summary>
	public const int GM_BADGMBASEDIR = 2054;
	/// <summary>
	/// The template takes {0}, the unknown code returned by the load.
	/// </summary>
	public const int GM_UNKNOWNBDEERROR = 2056;
	/// <summary>
	/// GM_USERACCESSNOTSET and GM_DSRANGE_FAIL have separate values, so a lookup by number
	/// reaches a different table entry for each.
	/// </summary>
	public const int GM_USERACCESSNOTSET = 2058;
	/// <summary>
	/// This code's template takes seven arguments, {0} through {6}: message, table, index, start,
	/// stop, fields and filter. If fewer are supplied, the format throws and the raw template comes
	/// back with the note appended.
	/// </summary>
	public const int GM_DSRANGE_FAIL = 2057;
	/// <summary>
	/// The template takes {0}, the error message. It ends with "\n", which leaves no empty element
	/// because getErrMsg drops empty pieces.
	/// </summary>
	public const int GM_DSQUERY_FAIL = 2059;
	/// <summary>
	/// The template takes {0}, the file the directory must contain.
	/// </summary>
	public const int GM_SEEKFILE = 2060;
	/// <summary>
	/// The template takes two arguments, {0} the message and {1} the SQL.
	/// </summary>
	public const int GM_GETRANGEIP_FAIL = 2061;
	/// <summary>
	/// It takes the same two arguments as GM_GETRANGEIP_FAIL, message then SQL.
	/// </summary>
	public const int GM_GETRANGE_FAIL = 2062;
	/// <summary>
	/// The template takes {0}, the index, and {1}, the value.
	/// </summary>
	public const int GM_SETORDERFAIL = 2063;
	/// <summary>
	/// The template takes {0}, the index, and {1}, the value sought.
	/// </summary>
	public const int GM_SEEKFAIL = 2064;
	/// <summary>
	/// The template takes three arguments: {0} the field, {1} the table handle and {2} the error
	/// message.
	/// </summary>
	public const int GM_READFAIL = 2066;
	/// <summary>
	/// It is declared after GM_READFAIL, but its value 2071 falls between GM_APPEND_INFOMINE and
	/// GM_REPLACE_INFOMINE. The template takes {0}, the field, and {1}, the handle.
	/// </summary>
	public const int GM_WRITEFAIL = 2071;
	/// <summary>
	/// The template takes {0}, the table that failed to open.
	/// </summary>
	public const int GM_OPENTABLEFAIL = 2067;
	/// <summary>
	/// The template takes {0}, the table handle.
	/// </summary>
	public const int GM_CLOSETABLEFAIL = 2068;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int GM_APPEND_INFOMINE = 2070;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int GM_REPLACE_INFOMINE = 2072;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int GM_BADPROFILEHDR = 2074;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int GM_NOCONTACTFORPROFILE = 2076;
	/// <summary>
	/// The template takes {0}, the table that was not recognised.
	/// </summary>
	public const int GM_OPEN_NONGMTABLE = 2077;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int GM_OPENCONTACTFAIL = 2078;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int GM_OPENDETAILFAIL = 2080;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int GM_APPENDCONTACT = 2082;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int GM_APPENDCONTACT2 = 2083;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int GM_APPENDCONTSUP = 2084;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int GM_APPENDLOOKUP = 2086;
	/// <summary>
	/// The template takes {0}, the table handle.
	/// </summary>
	public const int GM_DELETEFAIL = 2090;
	/// <summary>
	/// The template takes {0}, the table handle.
	/// </summary>
	public const int GM_APPENDFAIL = 2091;
	/// <summary>
	/// The template takes {0}, the table handle.
	/// </summary>
	public const int GM_UNLOCKFAIL = 2092;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int GM_OPENHISTFAIL = 2100;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int GM_APPENDHIST = 2102;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int GM_OPENCALFAIL = 2110;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int GM_APPENDCAL = 2112;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int GM_OPENMAILBOXFAIL = 2115;
	/// <summary>
	/// Neither table has an entry for 2116, so lookups for it reach the default "Error number" text
	/// when findStr yields null or empty.
	/// </summary>
	public const int GM_APPENMAILBOX = 2116;
	/// <summary>
	/// The template takes two account numbers, {0} for the parent and {1} for the target.
	/// </summary>
	public const int GM_REFERRAL_BADTARGET = 2120;
	/// <summary>
	/// The template takes {0}, the table whose index is not known.
	/// </summary>
	public const int GM_DONTKNOWINDEX = 2121;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int GM_NOINDEXSELECTED = 2122;
	public const int GM_OPENOPPFAIL = 2124;
	public const int GM_APPENDOPP = 2126;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int GM_GETRANGERETURNEDNULL = 2130;
	public const int GM_OPENOPMGRFAIL = 2140;
	public const int GM_OPENSOURCEFAIL = 2150;
	public const int GM_INSUFFICIENTPRIVILEGES = 2160;
	public const int GM_BUFFERREADOVERRUN = 2170;
	public const int GM_RECDELIMINFLD = 2180;
	public const int GM_NORECDELIMINFLD = 2190;
	/// <summary>
	/// The template takes {0}, the process code that was not found.
	/// </summary>
	public const int GM_APNOTFOUND = 2200;
	public const int GM_CONFIGSETTINGSBAD = 2250;
	/// <summary>
	/// The template takes three arguments: {0} the exception message, {1} the SQL and {2} the
	/// filter.
	/// </summary>
	public const int GM_OPENSTREAM_EXCEPTION = 2252;
	/// <summary>
	/// It takes the same three arguments as GM_OPENSTREAM_EXCEPTION, except that {0} is the return
	/// value, not a message.
	/// </summary>
	public const int GM_OPENSTREAM_FAIL = 2254;
	public const int GM_BADPROFILENAME = 2255;
	/// <summary>
	/// The template takes {0}, the additional contact id.
	/// </summary>
	public const int GM_QUERYCSFAIL = 2258;
	/// <summary>
	/// The errMsgs template has no placeholders. helpMsgs holds an entry for this code that repeats
	/// the later lines of the error text.
	/// </summary>
	public const int GM_NOLOGICALTBLSINSQL = 2270;
	/// <summary>
	/// The template takes three arguments: {0} the function, {1} the exception type and {2} the
	/// message.
	/// </summary>
	public const int F_EXCEPTION = 2499;
	/// <summary>
	/// The template takes {0} the function, {1} the required count and {2} the supplied count. For
	/// example, ("left", 2, 1) gives two lines: "Function left requires 2 arguments" and "1 were
	/// supplied.".
	/// </summary>
	public const int F_BADARGCOUNT = 2500;
	/// <summary>
	/// The template takes {0}, the value missing from the list.
	/// </summary>
	public const int F_RRMISSINGVAL = 2502;
	/// <summary>
	/// The template takes {0}, the regular expression text.
	/// </summary>
	public const int F_MALFORMEDREGEXP = 2505;
	/// <summary>
	/// The template takes {0}, the tables file.
	/// </summary>
	public const int F_BADTABLESFILE = 2510;
	/// <summary>
	/// The template takes {0}, the text, and {1}, the expected date format.
	/// </summary>
	public const int F_PARSEDATE = 2515;
	/// <summary>
	/// The template takes {0}, the text that failed to parse.
	/// </summary>
	public const int F_GVAR_PARSEDATE = 2517;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int F_BADBOOLPARMS = 2520;
	/// <summary>
	/// The template takes four arguments: {0} tab, {1} column, {2} row and {3} the expression.
	/// </summary>
	public const int F_EXPRNOTBOOL = 2525;
	/// <summary>
	/// It takes the same four arguments as F_EXPRNOTBOOL: tab, column, row and expression.
	/// </summary>
	public const int F_PARSEERROR_EXPRTAB = 2527;
	/// <summary>
	/// Neither table has an entry for 2530. Only the _EXPRTAB and _EXPR variants have text.
	/// </summary>
	public const int F_PARSEERROR = 2530;
	/// <summary>
	/// The template takes three arguments: {0} tab, {1} expression number and {2} the address
	/// expression.
	/// </summary>
	public const int F_ADDRPARSEERROR = 2531;
	/// <summary>
	/// The template takes three arguments: {0} the table, {1} the logical expression and {2} the
	/// physical expression.
	/// </summary>
	public const int F_INDEXPARSEERROR = 2532;
	/// <summary>
	/// The template takes {0}, the table, and {1}, the source expression.
	/// </summary>
	public const int F_MAPPARSEERROR = 2533;
	/// <summary>
	/// The template takes three arguments. Placeholders are positional, so {1} (the expression) is
	/// printed before {2} (its number) whatever order the caller intends.
	/// </summary>
	public const int F_ADDRPARSEERRORCAST = 2534;
	/// <summary>
	/// The template has no placeholders. The bounds 1 and 3 are part of the text, not arguments.
	/// </summary>
	public const int F_BADMAPNO = 2535;
	/// <summary>
	/// The template takes {0}, the expression that failed to parse.
	/// </summary>
	public const int F_PARSEERROR_EXPR = 2536;
	/// <summary>
	/// The template takes three arguments: {0} the source string, {1} the start and {2} the length.
	/// </summary>
	public const int F_STRINGINDEX = 2540;
	/// <summary>
	/// The template takes {0}, the maximum, and {1}, the index provided.
	/// </summary>
	public const int F_STRINGARRAYINDEX = 2541;
	/// <summary>
	/// The template takes {0}, the text that failed to parse.
	/// </summary>
	public const int F_PARSENUM = 2545;
	/// <summary>
	/// The template takes {0}, the text that failed to parse.
	/// </summary>
	public const int F_PARSE_INT = 2546;
	/// <summary>
	/// The template takes {0}, the function, and {1}, the expected type.
	/// </summary>
	public const int F_BADARGTYPE = 2550;
	/// <summary>
	/// The template takes {0}, the function, and {1}, the expected value.
	/// </summary>
	public const int F_BADARGVAL = 2555;
	/// <summary>
	/// The template takes {0}, the function name.
	/// </summary>
	public const int F_BADFUNCNAME = 2557;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int F_BADUSNUMBERPARM = 2558;
	/// <summary>
	/// The template takes {0}, the source field name.
	/// </summary>
	public const int F_BADSOURCEFLDNAME = 2559;
	/// <summary>
	/// The template takes four arguments, a type and a value for each side: {0}({1}) + {2}({3}).
	/// </summary>
	public const int F_BADOPERANDADDARGS = 2560;
	/// <summary>
	/// It takes four arguments like F_BADOPERANDADDARGS: left type, left value, right type, right
	/// value.
	/// </summary>
	public const int F_BADOPERANDSUBARGS = 2562;
	/// <summary>
	/// F_BADOPERAND_MUL_ARGS and F_BADOPERAND_DIV_ARGS share the value 2564, so both resolve to the
	/// same table entry when looked up.
	/// </summary>
	public const int F_BADOPERAND_MUL_ARGS = 2564;
	/// <summary>
	/// C# accepts two consts with the same value, but a switch cannot use both as case labels. Like
	/// MUL, it takes four arguments.
	/// </summary>
	public const int F_BADOPERAND_DIV_ARGS = 2564;
	/// <summary>
	/// The template takes {0}, the variable name.
	/// </summary>
	public const int F_NOKEYINHASHTBLE = 2570;
	/// <summary>
	/// The template takes {0}, the source field, and {1}, the table.
	/// </summary>
	public const int F_MAPNOINPUTFIELD = 2575;
	/// <summary>
	/// The template takes {0}, the expression.
	/// </summary>
	public const int F_NOTALLOWEDEXPR = 2580;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int F_ADDLINKDOCCUNTION = 2585;
	/// <summary>
	/// The template takes {0}, the field name.
	/// </summary>
	public const int F_FIELDNAMENOTEXIST = 2590;
	/// <summary>
	/// The template takes {0}, the expression.
	/// </summary>
	public const int F_EXPR_NOTSTRING = 2591;
	/// <summary>
	/// The template takes {0}, the target text.
	/// </summary>
	public const int F_TRGNOTRECOGNISED = 2592;
	/// <summary>
	/// The template takes {0}, the operation text.
	/// </summary>
	public const int F_DELOPERNOTRECOG = 2593;
	/// <summary>
	/// The template takes {0}, the date string found, and {1}, the field data.
	/// </summary>
	public const int F_NOGMDATE = 2595;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int F_NOTDORA = 2597;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int F_NOTNORI = 2598;
	public const int F_UNEXPECTEDNUMERICTYPE = 2599;
	/// <summary>
	/// The template takes {0}, the function name.
	/// </summary>
	public const int F_NOSLXCONNECTOR = 2600;
	/// <summary>
	/// The template takes {0}, the connector, and {1}, the function.
	/// </summary>
	public const int F_NOCONNECTOR = 2602;
	/// <summary>
	/// The template takes {0}, the function name.
	/// </summary>
	public const int F_NOMSCONNECTOR = 2604;
	/// <summary>
	/// The template takes {0}, the function name.
	/// </summary>
	public const int F_NOSFCONNECTOR = 2606;
	/// <summary>
	/// The dbselect and dblookup codes use the same numbers, 2610 and 2612. Text lookup by number
	/// treats each pair as one code.
	/// </summary>
	public const int F_DBEXECSQL_NOMATCH = 2610;
	/// <summary>
	/// The template takes {0}, the SQL that returned several rows.
	/// </summary>
	public const int F_DBEXECSQL_MULTMATCH = 2612;
	/// <summary>
	/// These duplicates cannot appear together as case labels in one switch, because C# rejects two
	/// case labels with the same constant value.
	/// </summary>
	public const int F_DBLOOKUP_NOMATCH = 2610;
	/// <summary>
	/// Like F_DBLOOKUP_NOMATCH, it shares its value with a dbselect constant, so a switch can test
	/// only one of each pair.
	/// </summary>
	public const int F_DBLOOKUP_MULTMATCH = 2612;
	/// <summary>
	/// The template takes {0}, the SQL string.
	/// </summary>
	public const int F_SQLPARAMINDEX = 2613;
	/// <summary>
	/// The template takes {0}, the call text.
	/// </summary>
	public const int F_BADCULTURE = 2614;
	/// <summary>
	/// The template takes {0}, the detail of the failed formatting.
	/// </summary>
	public const int F_FMTDATEERR = 2616;
	/// <summary>
	/// The template takes {0}, the expression, and {1}, the error message.
	/// </summary>
	public const int F_REGEX = 2620;
	/// <summary>
	/// The template takes {0}, the name for which no mapping was found.
	/// </summary>
	public const int F_NODEFUSERID = 2622;
	/// <summary>
	/// The template takes {0}, the unmapped name.
	/// </summary>
	public const int F_SLXNODEFACNT = 2624;
	/// <summary>
	/// The template takes {0}, the alias supplied.
	/// </summary>
	public const int F_PKBADALIAS = 2626;
	/// <summary>
	/// The template takes {0}, the file, and {1}, the map.
	/// </summary>
	public const int F_MAPNOTFOUND = 2628;
	/// <summary>
	/// The template takes {0}, the process, and {1}, the time limit in seconds.
	/// </summary>
	public const int F_EXECNOTEXIT = 2630;
	/// <summary>
	/// The template takes {0}, the process, and {1}, the error message.
	/// </summary>
	public const int F_PROCERROR = 2632;
	/// <summary>
	/// The template takes {0}, the table, and {1}, the guard expression.
	/// </summary>
	public const int F_POST_GUARDNOTBOOL = 2634;
	/// <summary>
	/// The template takes three arguments: {0} the table, {1} the expression and {2} the error.
	/// </summary>
	public const int F_POST_EVALFAIL = 2636;
	/// <summary>
	/// The template takes {0}, the exception detail.
	/// </summary>
	public const int F_PI_AGEX = 2638;
	/// <summary>
	/// The template takes three arguments: {0} the row, {1} the text and {2} the expected date
	/// format.
	/// </summary>
	public const int FLD_NOTDATE = 2700;
	/// <summary>
	/// The template takes {0}, the row, and {1}, the text.
	/// </summary>
	public const int FLD_NOTNUM = 2705;
	/// <summary>
	/// The template takes {0}, the row.
	/// </summary>
	public const int FLD_TYPENOTSELECTED = 2710;
	/// <summary>
	/// The template takes {0}, the field name, and {1}, the illegal character.
	/// </summary>
	public const int FLD_BADCHARSINNAME = 2715;
	/// <summary>
	/// The template takes {0}, the field name.
	/// </summary>
	public const int FLD_NOTEXIST = 2720;
	/// <summary>
	/// The template takes {0}, the database, and {1}, the error code.
	/// </summary>
	public const int ACT_OPENFAIL = 2800;
	/// <summary>
	/// The template takes {0}, the table name.
	/// </summary>
	public const int ACT_UNKNOWNTABLE = 2801;
	/// <summary>
	/// The template takes {0}, the read error.
	/// </summary>
	public const int ACT_READFAIL = 2802;
	/// <summary>
	/// The template takes three arguments: {0} the error, {1} the field and {2} the value.
	/// </summary>
	public const int ACT_WRITEFAIL = 2804;
	/// <summary>
	/// The template takes {0}, the error.
	/// </summary>
	public const int ACT_GETSCHEMAFAIL = 2806;
	/// <summary>
	/// The template takes {0}, the kind of entity, and {1}, its id.
	/// </summary>
	public const int ACT_FINDENTITYFAIL = 2808;
	/// <summary>
	/// The template takes three arguments: {0} the parent id, {1} the child kind and {2} the child
	/// id.
	/// </summary>
	public const int ACT_FINDCONTACTFAIL = 2810;
	/// <summary>
	/// The template takes {0}, the child table.
	/// </summary>
	public const int ACT_MUSTHAVECONTACT = 2812;
	/// <summary>
	/// It takes the same three arguments as ACT_FINDCONTACTFAIL: parent id, child kind, child id.
	/// </summary>
	public const int ACT_FINDCOMPANYFAIL = 2814;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int ACT_OPP_MUSTHAVEPROCESSANDSTAGE = 2816;
	/// <summary>
	/// The template takes {0}, the stage, and {1}, the process.
	/// </summary>
	public const int ACT_OPP_STAGENOTFOUND = 2818;
	/// <summary>
	/// The template takes {0}, the process name.
	/// </summary>
	public const int ACT_OPP_PROCESSNOTFOUND = 2819;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int ACT_OPP_PRODMUSTHAVE_NAME_NO_DESC = 2820;
	public const int ACT_OPP_BADNUMERICFORMAT = 2822;
	public const int ACT_OPP_NUMERICOVERFLOW = 2824;
	/// <summary>
	/// The template takes {0}, the status supplied.
	/// </summary>
	public const int ACT_OPP_BADSTATUS = 2826;
	/// <summary>
	/// The template takes {0}, where the bad date was supplied.
	/// </summary>
	public const int ACT_OPP_BADDATE = 2828;
	/// <summary>
	/// The template takes {0}, the child table.
	/// </summary>
	public const int ACT_MUSTHAVECONTACT_OR_COMP = 2830;
	/// <summary>
	/// The template takes {0}, the record number.
	/// </summary>
	public const int SRCF_INCORRECT_NUM_FLDS = 3000;
	/// <summary>
	/// The template takes {0}, the path searched.
	/// </summary>
	public const int SRCF_NOFILESFOUND = 3005;
	/// <summary>
	/// Neither table has an entry for 4500, so lookups for it reach the default "Error number" text
	/// when findStr yields null or empty.
	/// </summary>
	public const int SIMPLESELN_BADPARMS = 4500;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int PASSWD_INCORRECT = 5000;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int ED_VAL_NOTSAVED = 5500;
	public const int ED_VAL_WRONGTYPE = 5510;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int INDEX_NOPARENT = 5700;
	/// <summary>
	/// The template takes three arguments: {0} the table, {1} its primary key and {2} the match
	/// file target id field.
	/// </summary>
	public const int INDEX_XMLTARGIDNOTMATCHTBLPK = 5705;
	/// <summary>
	/// The template takes {0}, the table, and {1}, the duplicate value.
	/// </summary>
	public const int INDEX_DUPPRIMKEY = 5710;
	/// <summary>
	/// The template takes {0}, the class.
	/// </summary>
	public const int LV_UNSUPPORTED_TYPE = 7000;
	public const int LV_NOVALTHISLOCALE = 7002;
	/// <summary>
	/// The template takes {0}, the observer.
	/// </summary>
	public const int OBSERVER_WRONG_TYPE = 32000;
	public const int OBSERVER_ALREADY_ADDED = 32010;
	public const int OBSERVER_NOT_PRESENT = 32020;
	/// <summary>
	/// The template takes {0}, the method, and {1}, the observer.
	/// </summary>
	public const int OBSERVER_ILLEGAL_ACCESS = 32030;
	/// <summary>
	/// It takes the same two arguments as OBSERVER_ILLEGAL_ACCESS, method then observer.
	/// </summary>
	public const int OBSERVER_INVOC_EXCEPT = 32040;
	/// <summary>
	/// It takes the same two arguments as OBSERVER_ILLEGAL_ACCESS, method then observer.
	/// </summary>
	public const int OBSERVER_ILLEGAL_ARG = 32050;
	public const int OBSERVER_NOTATTRVAL = 32060;
	public const int INDEXMAP_NOTHASHMAP = 32200;
	public const int METADATA_BADLYFORMED = 33300;
	/// <summary>
	/// The template takes {0}, the cause, after a "\n" break.
	/// </summary>
	public const int ERRORINFILEWRITE = 33350;
	/// <summary>
	/// The template takes three arguments: {0} the source, {1} the destination and {2} the cause.
	/// </summary>
	public const int ERRORINFILEMOVE = 33352;
	/// <summary>
	/// The template takes {0}, the file, and {1}, the cause.
	/// </summary>
	public const int ERRORINFILEREAD = 33354;
	/// <summary>
	/// It takes the same three arguments as ERRORINFILEMOVE: source, destination, cause.
	/// </summary>
	public const int ERRORINFILECOPY = 33356;
	/// <summary>
	/// The template takes {0}, the file, and {1}, the cause.
	/// </summary>
	public const int ERRORINFILEDELETE = 33358;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int DOIT_NOLICENSE = 33400;
	public const int LIC_BADGMNO = 33500;
	/// <summary>
	/// The template takes {0}, the license.
	/// </summary>
	public const int LIC_EXPIRED = 33502;
	/// <summary>
	/// The template takes {0}, the license.
	/// </summary>
	public const int LIC_NOUPGRADE = 33504;
	/// <summary>
	/// The template takes {0}, the license.
	/// </summary>
	public const int LIC_BADSIG = 33506;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int LIC_BADSIG2 = 33507;
	public const int LIC_NOWRITE = 33508;
	/// <summary>
	/// The template takes {0}, the error message.
	/// </summary>
	public const int LIC_CREATEFAIL = 33510;
	/// <summary>
	/// The template takes {0}, the file name, on the last of its three lines.
	/// </summary>
	public const int LIC_BADFILE = 33512;
	/// <summary>
	/// The template takes {0}, the date text.
	/// </summary>
	public const int LIC_BADPARSEDATE = 33514;
	/// <summary>
	/// The template takes {0}, the license type.
	/// </summary>
	public const int LIC_NOTALLOWEDTYPE = 33516;
	public const int LIC_BADSUBLICUSE = 33517;
	public const int LIC_BADGMSUBLICUSE = 33518;
	/// <summary>
	/// The template takes {0}, the license key value, and {1}, the database key value.
	/// </summary>
	public const int LIC_INVALID_KEYVALUE = 33519;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int LIC_UNSUPPORTEDTARGDB = 33520;
	/// <summary>
	/// The template takes {0}, the product, and {1}, the required license level.
	/// </summary>
	public const int LIC_CONNNOTALLOWED = 33521;
	/// <summary>
	/// The template takes {0}, the version found.
	/// </summary>
	public const int LIC_UNKNOWNVERSION = 33522;
	public const int LIC_WILDCARD = 33523;
	public const int LIC_MOVEFILE_CHGNEXT = 33524;
	/// <summary>
	/// The template takes {0}, the file, and {1}, the error message.
	/// </summary>
	public const int LIC_LOADFAIL = 33526;
	public const int LIC_OLDLICENSE = 33528;
	/// <summary>
	/// The template takes {0}, the product the license is for, and {1}, the product it was used
	/// with.
	/// </summary>
	public const int LIC_WRONGPRODUCT = 33530;
	public const int LIC_ACT_NOACT = 33532;
	public const int LIC_ACT_NOSERNOS = 33533;
	/// <summary>
	/// The template takes {0}, the license key provided.
	/// </summary>
	public const int LIC_ACT_NOKEY = 33534;
	/// <summary>
	/// The template takes {0}, the details, on a line of its own.
	/// </summary>
	public const int LIC_EXCEPTION_IN_VALIDATE = 33536;
	public const int LIC_BAD_GENERICCOMP = 33538;
	/// <summary>
	/// The STREAM_ codes step by 2 from 40000 to 40012, and none of their templates has a
	/// placeholder.
	/// </summary>
	public const int STREAM_ALREADYOPEN = 40000;
	public const int STREAM_ALREADYCLOSED = 40002;
	public const int STREAM_READONUNOPENEDSTREAM = 40004;
	public const int STREAM_WRITEONUNOPENEDSTREAM = 40006;
	public const int STREAM_BUFFERTOOSMALL = 40008;
	public const int STREAM_BROKERNOTSTREAMED = 40010;
	public const int STREAM_IOERROR = 40012;
	/// <summary>
	/// The three WIN32_ templates have no placeholders.
	/// </summary>
	public const int WIN32_GETTEMPDIR_BUFTOOSMALL = 50000;
	public const int WIN32_GETTEMPDIR_SYSERR = 50002;
	public const int WIN32_GETTEMPFILENAME_SYSERR = 50004;
	/// <summary>
	/// The template has no placeholders and spans three NL-separated lines.
	/// </summary>
	public const int ADO_CONNECTIONFAIL = 50100;
	/// <summary>
	/// The template takes {0}, the error, and {1}, the connection string.
	/// </summary>
	public const int ADO_CONNECTIONOPENFAIL = 50102;
	/// <summary>
	/// The template takes {0}, the data type, and {1}, the field.
	/// </summary>
	public const int ADO_DATATYPENOTSUPPORTED = 50104;
	/// <summary>
	/// The template takes {0}, the type name, printed between single quotes.
	/// </summary>
	public const int ADO_UNKNOWN_DATATYPE = 50105;
	/// <summary>
	/// The template takes three arguments in a different printed order: {1} the SQL comes first,
	/// then {0} the connection string with {2} appended directly after it.
	/// </summary>
	public const int ADO_RSTOPENFAIL = 50106;
	/// <summary>
	/// The template takes {0}, the connection string, and {1}, the error text.
	/// </summary>
	public const int ADO_GETTABLES = 50108;
	/// <summary>
	/// The template takes {0}, the connection string, and {1}, the error, and prints {1} before
	/// {0}.
	/// </summary>
	public const int ADO_GETDATABASES = 50110;
	/// <summary>
	/// The template takes {0}, the table.
	/// </summary>
	public const int ADO_EMPTYTABLE = 50112;
	/// <summary>
	/// The template takes {0}, the table.
	/// </summary>
	public const int ADO_CLOSEFAIL = 50114;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int ADO_CONCLOSEFAIL = 50115;
	/// <summary>
	/// The template takes {0}, the record.
	/// </summary>
	public const int ADO_NEWRECORDFAIL = 50116;
	/// <summary>
	/// The template takes {0}, the error detail.
	/// </summary>
	public const int SRC_GETRECORD = 50118;
	/// <summary>
	/// The template takes {0}, the debug information.
	/// </summary>
	public const int ADO_GETFIELDNAMES = 50119;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int ADO_INDEXDATATYPE = 50125;
	/// <summary>
	/// The ADO_ failure codes from here through ADO_DOSQLFAIL share one layout: {0} the SQL string
	/// and {1} the error message, on separate lines.
	/// </summary>
	public const int ADO_EXECSPFAIL = 50127;
	public const int ADO_UPDATEFAIL = 50128;
	public const int ADO_DELFAIL = 50129;
	public const int ADO_INSERTFAIL = 50130;
	public const int ADO_READFAIL = 50132;
	public const int ADO_DOSQLFAIL = 50134;
	/// <summary>
	/// The template takes {0}, the connector.
	/// </summary>
	public const int ADO_NULLCONNECTION = 50135;
	/// <summary>
	/// The template has no placeholders and is laid out with "\n" only.
	/// </summary>
	public const int ADO_BADGMSQLPARAMS = 50136;
	public const int ADO_OPENCONINFINALIZE = 50138;
	/// <summary>
	/// The template takes {0}, the table, and {1}, the detailed error.
	/// </summary>
	public const int ADO_ERRORWITHSTOREDPROC = 50140;
	/// <summary>
	/// The template takes {0}, the table, and {1}, the error message.
	/// </summary>
	public const int ADO_ERRORORACLEIDS = 50142;
	/// <summary>
	/// The template takes three arguments: {0} the field number, {1} the type name and {2} the SQL.
	/// </summary>
	public const int ADO_QUERY_CAST_EX = 50144;
	/// <summary>
	/// The template takes {0}, the table, and {1}, the connection.
	/// </summary>
	public const int ADO_NO_SCHEMA = 50146;
	/// <summary>
	/// The template takes {0}, the field, and {1}, the message.
	/// </summary>
	public const int ADO_BADFIELDVAL = 50148;
	/// <summary>
	/// Each of the three transaction codes takes {0}, the error details, on its own line.
	/// </summary>
	public const int ADO_FAIL_START_TRANS = 50150;
	public const int ADO_FAIL_COMMIT_TRANS = 50152;
	public const int ADO_FAIL_ROLLBACK_TRANS = 50154;
	/// <summary>
	/// The template takes three arguments: {0} the error, {1} the entity and {2} the where clause.
	/// </summary>
	public const int SD_QUERYFAIL = 50200;
	/// <summary>
	/// The template takes {0}, the message, and {1}, the URL.
	/// </summary>
	public const int SD_EXCEPTION = 50201;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int DB_NOTMVDATABASE = 50500;
	/// <summary>
	/// None of the ITABLE_ templates has a placeholder.
	/// </summary>
	public const int ITABLE_BADINDEXVAL = 50600;
	public const int ITABLE_NOMATCH = 50602;
	public const int ITABLE_TOOMANYMATCHES = 50604;
	public const int ITABLE_ALLREADYEXISTS = 50606;
	public const int ITABLE_NOMATCH_CHILD = 50608;
	public const int ITABLE_TOOMANYMATCHES_CHILD = 50610;
	/// <summary>
	/// The template takes {0}, the target, and {1}, the error message.
	/// </summary>
	public const int ISINK_RECSCHEMA = 50700;
	/// <summary>
	/// The template takes {0}, the target.
	/// </summary>
	public const int ISINK_CONOPEN = 50702;
	/// <summary>
	/// The template takes {0}, the match expression, and {1}, extra detail on the next line.
	/// </summary>
	public const int INDEX_MATCHEXPRNOTSTRING = 50720;
	/// <summary>
	/// The template takes {0}, the field name.
	/// </summary>
	public const int IREC_NOFLDSCHEMA = 50750;
	/// <summary>
	/// The template takes {0}, the field.
	/// </summary>
	public const int IFLD_NOTDATETYPE = 50800;
	/// <summary>
	/// The template takes {0}, the type.
	/// </summary>
	public const int IFLD_DEEPCOPYFAIL = 50802;
	/// <summary>
	/// The template takes {0}, the field.
	/// </summary>
	public const int IFLD_NOTNUMTYPE = 50804;
	/// <summary>
	/// The template takes {0}, the field, and {1}, the value supplied.
	/// </summary>
	public const int IFLD_NOTBOOLTYPE = 50806;
	/// <summary>
	/// The template takes {0}, the field name.
	/// </summary>
	public const int ISCH_NAMEEXISTS = 50820;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int MAP_BADFLDID = 50850;
	public const int MAP_BADFLDNAME = 50852;
	/// <summary>
	/// The template takes {0}, the field id.
	/// </summary>
	public const int MAP_BADINFLDSCHEMA = 50900;
	/// <summary>
	/// The template takes {0}, the field id.
	/// </summary>
	public const int MAP_BADOUTFLDSCHEMA = 50902;
	/// <summary>
	/// The template takes {0}, the map name.
	/// </summary>
	public const int CMAP_BADVAL = 50904;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int IMP_NEEDMAPOPTYPE = 52000;
	public const int IMP_NEEPMASTERKEYS = 52002;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int ODBC_NEEDTABLE = 52004;
	/// <summary>
	/// The template takes {0}, the table, and {1}, the database.
	/// </summary>
	public const int ODBC_TABLENOTFOUND = 52006;
	/// <summary>
	/// The template takes {0}, the header name, printed inside double quotes.
	/// </summary>
	public const int MAP_DETAILHDRNOTFOUND = 52008;
	public const int MAP_DETAILHDRNOTCOMPLETED = 520010;
	/// <summary>
	/// Its template builds the code number into the text with ToString while the array is
	/// initialised, so the text has no placeholders.
	/// </summary>
	public const int REFLECT_NOSUCHMETHOD = 53000;
	public const int REFLECT_INSTANTIATION_ERR = 53001;
	public const int REFLECT_ILLEGAL_ACCESS = 53002;
	public const int REFLECT_INVOCATION_ERR = 53003;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int INDEX_RECISNULL = 54000;
	public const int INDEX_UNIQUEKEYMISSING = 54001;
	public const int INDEX_UNRECOGNISEDRECTYPE = 54002;
	public const int INDEX_CREATEDRECORDERROR = 54003;
	/// <summary>
	/// The template takes {0}, the primary key field.
	/// </summary>
	public const int INDEX_PKFIELDMISSING = 54004;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int INDEX_ADDINGNULLTOINDEX = 54005;
	/// <summary>
	/// The template takes {0}, the index expression.
	/// </summary>
	public const int INDEX_EXPREVAL = 54008;
	/// <summary>
	/// The template takes {0}, the table.
	/// </summary>
	public const int INDEX_PKEXPRMISSING = 54010;
	/// <summary>
	/// The template takes {0}, the table, and {1}, the primary key expression.
	/// </summary>
	public const int INDEX_PKSQLMISMATCH = 54011;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int INDEX_PKFIELDNOTALLOWED = 54012;
	/// <summary>
	/// The template takes three arguments: {0} the table, {1} the new key and {2} the old key.
	/// </summary>
	public const int INDEX_UPDATE_NEWPK_DIFF_OLDPK = 54014;
	/// <summary>
	/// The template takes {0}, the table.
	/// </summary>
	public const int INDEX_BADAUTOPK = 54016;
	/// <summary>
	/// The EXP_ templates from here through EXP_TARGNOMDBTABLENAME have no placeholders.
	/// </summary>
	public const int EXP_OPENSOURCEFAIL = 60000;
	public const int EXP_BLANKFLD = 60001;
	public const int EXP_NOTABLESETSEL = 60002;
	public const int EXP_NOMASTSELBY = 60003;
	public const int EXP_NODETSELBY = 60004;
	public const int EXP_NOSELFLDS = 60005;
	public const int EXP_NOSELGRP = 60006;
	public const int EXP_NOSELFIL = 60007;
	public const int EXP_NOFLDSSELECTED = 60008;
	public const int EXP_TARGNOTHINGSEL = 60009;
	public const int EXP_NOSQLSTRING = 60010;
	public const int EXP_NOOPERATIONSEL = 60011;
	public const int EXP_BLANKADDFLD = 60012;
	public const int EXP_TARGNOFILENAME = 60013;
	public const int EXP_TARGNOXLSTABLENAME = 60014;
	public const int EXP_TARGNODBFBASETABLE = 60015;
	public const int EXP_TARGNODBFBASEDIR = 60016;
	public const int EXP_TARGNOSQLSERVERNAME = 60017;
	public const int EXP_TARGNOSQLUSERNAME = 60018;
	public const int EXP_TARGNOSQLDATABASE = 60020;
	public const int EXP_TARGNOSQLTABLE = 60021;
	public const int EXP_TARGNOMDBTABLENAME = 60022;
	/// <summary>
	/// The template has no placeholders. It is the longest EXP_ text and mixes NL with "\n", so
	/// getErrMsg drops its blank lines.
	/// </summary>
	public const int EXP_SQLPARSE = 60023;
	/// <summary>
	/// The template takes {0}, the field.
	/// </summary>
	public const int EXP_SQLBADFIELD = 60024;
	/// <summary>
	/// The template takes {0}, the match expression.
	/// </summary>
	public const int OC_NOTBOOL = 60050;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int OC_UNKNOWNNODETYPE = 60052;
	/// <summary>
	/// The template takes {0}, the node.
	/// </summary>
	public const int OC_NOBREAKEXPR = 60054;
	/// <summary>
	/// The template takes {0}, the expression.
	/// </summary>
	public const int OC_PARSEERROR = 60056;
	/// <summary>
	/// The template takes {0}, the text that is not a number.
	/// </summary>
	public const int OC_RECCNTNOTNUM = 60058;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int OC_NEEDGMCONFIG = 60060;
	public const int OC_NEEDLICFILE = 60062;
	public const int OC_NEEDCONTSELNOP = 60064;
	public const int OC_NONODEEXPR = 60070;
	public const int OC_NONAMEEXPR = 60072;
	public const int OC_NOLEAFEXPR = 60074;
	/// <summary>
	/// None of the CONWIZ_ templates has a placeholder. Their values jump from 61020 to 62025.
	/// </summary>
	public const int CONWIZ_NEEDCONTYPE = 61000;
	public const int CONWIZ_NEEDDATABASE = 61005;
	public const int CONWIZ_EXCELVER = 61010;
	public const int CONWIZ_DBASEVER = 61015;
	public const int CONWIZ_NEEDSLXDATABASE = 61020;
	public const int CONWIZ_CSV_EXTFILENAME = 62025;
	public const int CONWIZ_CSV_MOVEFILE = 62030;
	/// <summary>
	/// The template takes {0}, the connector. It is followed by a multi-line list of causes and
	/// actions.
	/// </summary>
	public const int CON_NOTFOUND = 62035;
	/// <summary>
	/// Apart from the three DATABASELIST codes, the CONED_ templates have no placeholders.
	/// </summary>
	public const int CONED_GM_NOTGMCONNECTOR = 63000;
	public const int CONED_SLX_NOTSLX5CONNECTOR = 63009;
	public const int CONED_SLX_NOTSLX6CONNECTOR = 63010;
	/// <summary>
	/// The errMsgs template takes {0}, the further information. helpMsgs holds an entry for this
	/// code too, with no placeholders.
	/// </summary>
	public const int CONED_SLX_SLXDATABASELIST = 63011;
	/// <summary>
	/// The errMsgs template takes {0}, the further information. Its helpMsgs entry uses "\n", so it
	/// splits into two lines.
	/// </summary>
	public const int CONED_SLX_SQLDATABASELIST = 63012;
	public const int CONED_AP_NOTACCPACCONNECTOR = 63013;
	/// <summary>
	/// The errMsgs template takes {0}, the further information. helpMsgs also holds a one-line
	/// entry for it.
	/// </summary>
	public const int CONED_AP_DATABASELIST = 63014;
	public const int CONED_XL_NOTEXCELCONNECTOR = 63015;
	public const int CONED_ACT_NOTACT7CONNECTOR = 63016;
	public const int CONED_ACT_NOTACT6CONNECTOR = 63017;
	public const int CONED_MSSQL_NOTMSSQLCONNECTOR = 63018;
	public const int CONED_NOTTEXT = 63019;
	public const int CONED_NOT_DSN = 63020;
	public const int CONED_NOT_ACCESS = 63021;
	public const int CONED_MSCRM_NOTMSCRMCONNECTOR = 63022;
	public const int CONED_INGRES_NOTINGRESCONNECTOR = 63024;
	/// <summary>
	/// CONED_SLX_NOTSLSSDATACONNECTOR and CONED_HS_NOTHUBSPOTCONNECTOR both equal 63025, so the
	/// table cannot yield different texts for them.
	/// </summary>
	public const int CONED_SLX_NOTSLSSDATACONNECTOR = 63025;
	/// <summary>
	/// C# accepts both consts, but one switch can use only one of them as a case label.
	/// </summary>
	public const int CONED_HS_NOTHUBSPOTCONNECTOR = 63025;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int CLEAN_NOSELBY = 70000;
	/// <summary>
	/// The template takes {0}, the expression.
	/// </summary>
	public const int CLEAN_PARSEERROR = 70002;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int WIZ_INITERROR = 80000;
	public const int WIZ_OPERATION_NOTALLOWED = 80010;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int CONF_FILENOTFOUND = 81000;
	public const int CONF_NOTLOADED = 81002;
	/// <summary>
	/// Each DBROW_ template takes one argument: the reason for the stop, the table for the two
	/// match codes, or the data error text.
	/// </summary>
	public const int DBROW_STOPRUN = 84010;
	public const int DBROW_NOMATCH = 84015;
	public const int DBROW_MULTMATCH = 84020;
	public const int DBROW_DATAERR = 84025;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int SLX_NOCONNECTIONVALUES = 85000;
	public const int SLX_SELECTATABLEFIRST = 85001;
	public const int SLX_NOSERVERNAME = 85002;
	/// <summary>
	/// The template takes {0}, the table, and {1}, the error message at the end.
	/// </summary>
	public const int SLX_GENIDSERROR = 85003;
	/// <summary>
	/// The template takes {0}, the detailed error.
	/// </summary>
	public const int SLX_FAIL_RWPASSWORD = 85004;
	/// <summary>
	/// The template takes {0}, the error message. It is laid out with "\n" only.
	/// </summary>
	public const int SLX_READALIASFAIL = 85005;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int SLX_NOSELECTEDDEFOWNER = 85006;
	public const int SLX_NOSELECTEDDEFUSER = 85007;
	public const int SLX_MUSTHAVEACCOUNTFIELD = 85008;
	public const int SLX_MUSTHAVECHILDADRSTBL = 85010;
	public const int SLX_CONTMUSTHAVEPARENT = 85012;
	public const int SLX_NOATTACHDIR = 85013;
	public const int SLX_NOSOURCEFILE = 85015;
	/// <summary>
	/// The template takes {0}, the error.
	/// </summary>
	public const int SLX_FAIL_READUSERIDS = 85020;
	/// <summary>
	/// The template takes {0}, the name.
	/// </summary>
	public const int SLX_NOOWNERNAME = 85030;
	/// <summary>
	/// The template takes {0}, the name.
	/// </summary>
	public const int SLX_NOUSERNAME = 85035;
	/// <summary>
	/// Each address-id code up to SLX_NOPRIMARYACCADD takes {0}, a key or id that identifies the
	/// record.
	/// </summary>
	public const int SLX_NOADDRESSIDS = 85040;
	public const int SLX_NOPRIMADRSID = 85042;
	public const int SLX_NOSHIPADRSID = 85044;
	public const int SLX_MULTIPLEADRSIDS = 85046;
	public const int SLX_NOPRIMARYACCADD = 85048;
	/// <summary>
	/// Each SLAPI code up to SLX_SLAPI_LOGWHATSNEWSENDDOC takes {0}, the error code, and {1}, the
	/// error message, except SLX_SLAPI_CREATEID, which prepends the table as {0}.
	/// </summary>
	public const int SLX_SLAPI_LOGOFF = 85500;
	public const int SLX_SLAPI_LOGON = 85505;
	public const int SLX_SLAPI_LOGINTO = 85510;
	public const int SLX_SLAPI_EXECSQL = 85515;
	public const int SLX_SLAPI_SETLOGACNTID = 85520;
	public const int SLX_SLAPI_QUERYSQL = 85522;
	/// <summary>
	/// The template takes three arguments: {0} the table, {1} the error code and {2} the error
	/// message.
	/// </summary>
	public const int SLX_SLAPI_CREATEID = 85524;
	public const int SLX_SLAPI_STARTTRANS = 85526;
	public const int SLX_SLAPI_COMMITTRANS = 85528;
	public const int SLX_SLAPI_ROLLBACKTRANS = 85530;
	public const int SLX_SLAPI_LOGSENDFILE = 85532;
	public const int SLX_SLAPI_LOGUPDATEFILE = 85534;
	public const int SLX_SLAPI_LOGWHATSNEWSENDDOC = 85536;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int SLX_SLAPI_DLL_LINK_ERROR = 85538;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int DB_NOSERVERNAME = 86000;
	public const int DB_NOCONNECTIONVALUES = 86010;
	public const int DB_NOTARGETCONNECTOR = 86020;
	public const int DB_NOSOURECCONNECTOR = 86025;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int DB_SRCCON_SAME_TARG = 86027;
	public const int DB_NO_LICCON = 86028;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int DB_NOSELECTEDTARGTABLES = 86030;
	/// <summary>
	/// The template takes four arguments: {0} the source field, {1} its value, {2} the target field
	/// and {3} its length.
	/// </summary>
	public const int DB_SRCFLDLONGERTHANTARGET = 86040;
	/// <summary>
	/// The template takes {0}, the primary key, and {1}, the table.
	/// </summary>
	public const int DB_FAILREADINGROWCACHE = 86045;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int DB_NOTARGTABLES = 86050;
	/// <summary>
	/// The template takes {0}, the SQL used.
	/// </summary>
	public const int DB_FAILREADINFORCHECTARGDIFFERENT = 86055;
	/// <summary>
	/// The template takes {0}, the table.
	/// </summary>
	public const int DB_NO_PHYSTABLE = 86060;
	/// <summary>
	/// The template takes {0}, the query.
	/// </summary>
	public const int SDATA_NOFEEDRDR = 86100;
	/// <summary>
	/// The template takes {0}, the connector.
	/// </summary>
	public const int SFDC_NO_TOKEN = 86150;
	/// <summary>
	/// The template takes {0}, the table, and {1}, the error message.
	/// </summary>
	public const int SFDC_INSERTFAIL = 86152;
	/// <summary>
	/// SFDC_UPDATEFAIL and SFDC_DELETEFAIL both equal 86154. A caller passing either code gets the
	/// same resolved text.
	/// </summary>
	public const int SFDC_UPDATEFAIL = 86154;
	/// <summary>
	/// The errMsgs array holds a separate entry for each of these two constants. Both sit under the
	/// same key, so findStr decides which text is returned.
	/// </summary>
	public const int SFDC_DELETEFAIL = 86154;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int SFDC_LOGINFAIL = 86156;
	/// <summary>
	/// The template takes {0}, the table, and {1}, the error message.
	/// </summary>
	public const int HS_INSERTFAIL = 86180;
	/// <summary>
	/// The template takes {0}, the table, and {1}, the error message.
	/// </summary>
	public const int HS_UPDATEFAIL = 86182;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int HS_NOTOKEN = 86184;
	/// <summary>
	/// The template takes {0}, the list.
	/// </summary>
	public const int HS_LISTNOTFOUND = 86186;
	/// <summary>
	/// The template takes {0}, the search term, and {1}, the error message.
	/// </summary>
	public const int HS_QUERYFAIL = 86188;
	/// <summary>
	/// The template takes {0}, the message.
	/// </summary>
	public const int HS_ERRROR = 86190;
	/// <summary>
	/// The template takes {0}, the value, and {1}, the target field.
	/// </summary>
	public const int FLDFORM_FLDNOTDATETYPE = 86500;
	/// <summary>
	/// The template takes {0}, the value, and {1}, the target field.
	/// </summary>
	public const int FLDFORM_FLDNOTNUMBERTYPE = 86501;
	/// <summary>
	/// It is declared before FLDFORM_SQL_FORMAT_EX although its value is higher. The template takes
	/// {0}, the value, and {1}, the target field.
	/// </summary>
	public const int FLDFORM_FLDNOTBOOLEAN = 86503;
	/// <summary>
	/// The template takes five arguments: {0} the source type, {1} the target field, {2} the ADO
	/// type, {3} the error type and {4} the message.
	/// </summary>
	public const int FLDFORM_SQL_FORMAT_EX = 86502;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int DB_NOSELECTEDDSRCTABLES = 87000;
	/// <summary>
	/// Each of the four MSCRM_ table-operation codes takes {0}, the table, and {1}, the error
	/// message.
	/// </summary>
	public const int MSCRM_UPDATEFAIL = 87500;
	public const int MSCRM_QUERYFAIL = 87502;
	public const int MSCRM_DELETEFAIL = 87503;
	public const int MSCRM_INSERTFAIL = 87504;
	/// <summary>
	/// The template takes three arguments: {0} the entity, {1} the user and {2} the error message.
	/// </summary>
	public const int MSCRM_OWNERFAIL = 87505;
	/// <summary>
	/// The template takes {0}, the id.
	/// </summary>
	public const int MSCRM_NOUSER = 87506;
	/// <summary>
	/// The template takes four arguments: {0} org, {1} user, {2} URL and {3} details.
	/// MSCRM_LOGINFAIL_O365 uses identical text.
	/// </summary>
	public const int MSCRM_LOGINFAIL = 87508;
	/// <summary>
	/// The Dynamics 365 login codes sit at 87400-87404, below the other MSCRM codes that start at
	/// 87500. Order in this list does not matter for lookup.
	/// </summary>
	public const int MSCRM_LOGINFAIL_O365 = 87400;
	/// <summary>
	/// The template takes three arguments: {0} user, {1} URL and {2} details.
	/// </summary>
	public const int MSCRM_LOGINFAIL_GETORG_O365 = 87402;
	/// <summary>
	/// The template takes {0} user and {1} URL on one line, then {2} the error message on the next.
	/// </summary>
	public const int MSCRM_LOGINFAIL_GETORG_AD = 87404;
	/// <summary>
	/// The template takes {0}, the user.
	/// </summary>
	public const int MSCRM_NOLOGINUSER = 87509;
	/// <summary>
	/// The template takes four arguments: {0} URL, {1} user, {2} domain and {3} the error message.
	/// </summary>
	public const int MSCRM_METADATAFAIL = 87510;
	/// <summary>
	/// The template takes {0}, the organization.
	/// </summary>
	public const int MSCRM_LOGIN_NOORG = 87512;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int MSCRM_LOGIN_EMPTYCRED = 87514;
	public const int MSCRM_ANNOTATION_NOPARENT = 87516;
	/// <summary>
	/// The template takes {0}, the SQL.
	/// </summary>
	public const int MSCRM_PARSESQL_FAIL = 87518;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int MSCRM_LIVETICKETEXP = 87520;
	/// <summary>
	/// The template takes {0}, the entity.
	/// </summary>
	public const int MSCRM_NO_UPDATE = 87522;
	/// <summary>
	/// The template takes {0}, the entity.
	/// </summary>
	public const int MSCRM_NO_DELETE = 87524;
	/// <summary>
	/// The template takes three arguments: {0} the entity, {1} the source id and {2} the target id.
	/// </summary>
	public const int MSCRM_RELNEXISTS = 87526;
	/// <summary>
	/// It takes the same three arguments as MSCRM_RELNEXISTS: entity, source id, target id.
	/// </summary>
	public const int MSCRM_NEED_SRC_TARG = 87528;
	/// <summary>
	/// The template takes {0} the entity and {1} the field, joined by a dot.
	/// </summary>
	public const int MSCRM_NEED_PARTYLISTENTITY = 87530;
	/// <summary>
	/// It takes the same entity and field pair as MSCRM_NEED_PARTYLISTENTITY.
	/// </summary>
	public const int MSCRM_LOOKUPNOGUID = 87531;
	/// <summary>
	/// It takes the same entity and field pair as MSCRM_NEED_PARTYLISTENTITY.
	/// </summary>
	public const int MSCRM_WRITETOVIRTUAL = 87532;
	/// <summary>
	/// The template takes {0}, the table, and {1}, the field.
	/// </summary>
	public const int MSCRM_INTERSECT_NULLFLD = 87534;
	/// <summary>
	/// The template takes {0}, the entity, and {1}, the value.
	/// </summary>
	public const int MSCRM_INTERSECT_BADREF = 87535;
	/// <summary>
	/// The template takes {0}, the table.
	/// </summary>
	public const int MSCRM_INTERSECT_NOUPDATE = 87536;
	/// <summary>
	/// The template takes {0}, the association, and {1}, the entity.
	/// </summary>
	public const int MSCRM_INTERSECT_NOTFOUND = 87537;
	/// <summary>
	/// The template takes three arguments: {0} the option, {1} the value and {2} the full error
	/// message.
	/// </summary>
	public const int MSCRM_OPTIONSETFAIL = 87538;
	/// <summary>
	/// The template takes three arguments: {0} the entity, {1} the field value and {2} the full
	/// error message.
	/// </summary>
	public const int MSCRM_FIELDERR = 87540;
	/// <summary>
	/// The template takes {0}, the attribute type.
	/// </summary>
	public const int MSCRM_UNRECOGNISEDFIELDTYPE = 87542;
	/// <summary>
	/// The template takes {0}, the list, and {1}, the full error message.
	/// </summary>
	public const int MSCRM_ADDLISTMEMBER = 87544;
	/// <summary>
	/// The template takes {0}, the list, and {1}, the full error message.
	/// </summary>
	public const int MSCRM_DELLISTMEMBER = 87546;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int MSCRM_EXECMULT_INSERTSTATUSCHANGE = 87547;
	public const int MSCRM_EXECMULT_INSERTOWNERSHIP = 87548;
	/// <summary>
	/// None of the EVMC_ templates has a placeholder.
	/// </summary>
	public const int EVMC_NOSELECTEDHTYPE = 88000;
	public const int EVMC_NOSELECTEDRECORD = 88001;
	public const int EVMC_NOSELECTEDCONN = 88002;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int ACCPAC_NOSELECTEDDEFUSER = 89001;
	public const int ACCPAC_PERSMUSTHAVEPARENT = 89002;
	/// <summary>
	/// The template takes {0}, the user id.
	/// </summary>
	public const int ACCPAC_NOUSERNAME = 89003;
	/// <summary>
	/// The template takes {0}, the table.
	/// </summary>
	public const int ACCPAC_NO_TBLPREFIX = 89004;
	/// <summary>
	/// The template takes {0}, the table, and {1}, the id.
	/// </summary>
	public const int ACCPAC_RANGE_FAIL = 89006;
	/// <summary>
	/// The template takes three arguments: {0} the message, {1} the URL and {2} the login. Tabs
	/// align them inside each line.
	/// </summary>
	public const int ACCPAC_WSLOGINFAIL = 89007;
	/// <summary>
	/// The template takes three arguments: {0} the message, {1} the URL and {2} the session id.
	/// </summary>
	public const int ACCPAC_WSLOGOFFFAIL = 89008;
	/// <summary>
	/// It takes the same three arguments as ACCPAC_WSLOGINFAIL: message, URL, login.
	/// </summary>
	public const int ACCPAC_READPREFIXFAIL = 89009;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int ACCPAC_NOCRMDIR = 89010;
	/// <summary>
	/// The template takes {0}, the user id.
	/// </summary>
	public const int ACCPAC_TOOMANYUSERNAMES = 89011;
	/// <summary>
	/// The template takes {0}, the user name.
	/// </summary>
	public const int ACCPAC_NOUSERID = 89012;
	/// <summary>
	/// The template has no placeholders and spans several NL-separated numbered steps.
	/// </summary>
	public const int ACCPAC_NOTLOGGEDIN = 89013;
	/// <summary>
	/// The template takes {0}, the table.
	/// </summary>
	public const int ACCPAC_INSERTFAIL = 89014;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int ACCPAC_READTERRFAIL = 89015;
	/// <summary>
	/// The template takes {0}, the ADO type.
	/// </summary>
	public const int ACCPAC_UNRECOGNISEDADOTYPE = 89016;
	/// <summary>
	/// The template takes three arguments: {0} the source path, {1} the target path and {2} the
	/// error message.
	/// </summary>
	public const int ACCPAC_FAIL_CRMDIRWRITE = 89017;
	/// <summary>
	/// The template takes {0}, the table.
	/// </summary>
	public const int ACCPAC_UPDATE_FAIL = 89018;
	/// <summary>
	/// The template takes {0}, the data type.
	/// </summary>
	public const int ACCPAC_UNRECOGNISEDWSTYPE = 89019;
	/// <summary>
	/// The template takes {0}, the error.
	/// </summary>
	public const int ACCPAC_CRMDIRERROR = 89020;
	/// <summary>
	/// The template takes {0}, the directory, and {1}, the error.
	/// </summary>
	public const int ACCPAC_CRMDIRCREATEERROR = 89021;
	/// <summary>
	/// The template takes {0}, the user id.
	/// </summary>
	public const int ACCPAC_MULTBIZEMAILS = 89022;
	/// <summary>
	/// The template takes {0}, the error.
	/// </summary>
	public const int ACCPAC_CREATE_IP_STOREDPROC_FAIL = 89024;
	/// <summary>
	/// The template takes {0}, the table.
	/// </summary>
	public const int ACCPAC_WS_NOTABLEPREFIX = 89026;
	/// <summary>
	/// The template takes three arguments: {0} the source path, {1} the user id and {2} the
	/// exception.
	/// </summary>
	public const int ACCPAC_FAIL_COMATTACHPATH = 89028;
	/// <summary>
	/// It takes the same three arguments as ACCPAC_FAIL_COMATTACHPATH.
	/// </summary>
	public const int ACCPAC_FAIL_LIBATTACHPATH = 89030;
	/// <summary>
	/// The template takes {0}, the document.
	/// </summary>
	public const int ACCPAC_NO_COMP_NAME_DOCPATH = 89032;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int ACCPAC_NOSOURCEPATH = 89034;
	/// <summary>
	/// The template takes {0}, the table, and {1}, the id.
	/// </summary>
	public const int ACCPAC_DELETE_FAIL = 89036;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int ACCPAC_NO_COMPNAME = 89038;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int SAGECRM_EES_NO_MAS_OPTIONS = 89040;
	/// <summary>
	/// The template takes {0}, the full details.
	/// </summary>
	public const int SAGECRM_EES_SYNCERR = 89042;
	/// <summary>
	/// The template has no placeholders.
	/// </summary>
	public const int ORA_SLX62TEMPRWPASSMISSING = 90000;
	/// <summary>
	/// This is the highest value in the list apart from MAP_DETAILHDRNOTCOMPLETED. Both its errMsgs
	/// and helpMsgs templates have no placeholders.
	/// </summary>
	public const int QAS_LAYOUTNOTDEFINED = 91000;
	/// <summary>
	/// UI codes 6000-6106 are declared here at the end, out of numeric order. Only the values
	/// matter to lookup, not the position of the declaration.
	/// </summary>
	public const int UI_SELECTTABLEORSQL = 6000;
	/// <summary>
	/// The errMsgs text is one short line, while getHelpMsgStr returns a two-line instruction.
	/// Neither has placeholders.
	/// </summary>
	public const int UI_SELECTTABLE = 6005;
	/// <summary>
	/// Neither the error text nor the help text has placeholders. The help text spans five
	/// NL-separated lines.
	/// </summary>
	public const int UI_WRONGLICENSE = 6010;
	/// <summary>
	/// Neither template has placeholders. The help text is two lines.
	/// </summary>
	public const int UI_NOSRCCON = 6015;
	/// <summary>
	/// Neither template has placeholders. The help text is two lines.
	/// </summary>
	public const int UI_NOTARGCON = 6020;
	/// <summary>
	/// Neither template has placeholders. The help text spans three lines.
	/// </summary>
	public const int UI_SRCANDTARGSAME = 6025;
	/// <summary>
	/// The errMsgs template takes {0}, the connector, and {1}, the full error text. The help text
	/// has no placeholders, so the same parms can be passed to both lookups.
	/// </summary>
	public const int UI_GETPHYSDB = 6030;
	/// <summary>
	/// The errMsgs template takes {0}, the connector, and {1}, the error text. Its helpMsgs entry
	/// is null, so getHelpMsgStr for this code returns the default text with 6035 substituted.
	/// </summary>
	public const int UI_CLOSEPHYSDB = 6035;
	/// <summary>
	/// The errMsgs template takes three arguments: {0} the connector, {1} the SQL and {2} the
	/// error. The help text takes none.
	/// </summary>
	public const int UI_OPENPHYSDB = 6040;
	/// <summary>
	/// The errMsgs template takes three arguments: {0} the source connector, {1} the target
	/// connector and {2} the error. The help text takes none.
	/// </summary>
	public const int UI_UPDATEPREVIEW = 6045;
	/// <summary>
	/// The errMsgs template takes {0}, the detailed message, under a dashed rule line.
	/// </summary>
	public const int UI_CHANGETAB = 6050;
	/// <summary>
	/// Both the error and help templates take {0}, the table, so one parms array serves both
	/// lookups.
	/// </summary>
	public const int UI_INDEX_PKEXPRMISSING = 6055;
	/// <summary>
	/// Both templates take {0}, the table, like UI_INDEX_PKEXPRMISSING.
	/// </summary>
	public const int UI_INDEX_FKEXPRMISSING = 6056;
	/// <summary>
	/// The errMsgs template takes {0}, the table, and {1}, the row; {1} appears twice. The help
	/// text has no placeholders.
	/// </summary>
	public const int UI_INDEXFIELDNOTMAPPED = 6060;
	/// <summary>
	/// The errMsgs template takes three arguments: {0} table, {1} map and {2} row. The help text
	/// takes none.
	/// </summary>
	public const int UI_OUTPUTNOTMAPPEDTOINPUT = 6065;
	/// <summary>
	/// It takes the same three arguments as UI_INPUTNOTMAPPEDTOOUTPUT: table, map and row.
	/// </summary>
	public const int UI_INPUTNOTMAPPEDTOOUTPUT = 6070;
	/// <summary>
	/// The errMsgs template takes {0}, the error details. The help text lists three typical causes
	/// and has no placeholders.
	/// </summary>
	public const int UI_PARSEERROR = 6075;
	/// <summary>
	/// The errMsgs template takes {0}, the table. The help text takes none.
	/// </summary>
	public const int UI_SQLMATCHNOSQL = 6080;
	/// <summary>
	/// The errMsgs template takes {0}, the table, and {1}, the field, both in double quotes.
	/// </summary>
	public const int UI_SQLMATCHBADFIELD = 6082;
	/// <summary>
	/// Only helpMsgs has an entry for this code. getHelpMsgStr formats it with {0} as the table,
	/// while getErrMsgStr falls back to the default text with 6084 when findStr yields null or
	/// empty.
	/// </summary>
	public const int UI_MATCH_FUZZY_NOSRCTARG = 6084;
	/// <summary>
	/// Like UI_MATCH_FUZZY_NOSRCTARG, it has a help entry taking {0}, the table, but no errMsgs
	/// entry.
	/// </summary>
	public const int UI_MATCH_FUZZY_MISMATCHCLUSTER = 6086;
	/// <summary>
	/// Neither template has placeholders.
	/// </summary>
	public const int UI_NOACTFORLOGEXCLUDE = 6090;
	/// <summary>
	/// Only errMsgs has an entry for this code. It has no placeholders.
	/// </summary>
	public const int UI_OC_NOSQL = 6092;
	/// <summary>
	/// Both tables hold the same text for this code, with no placeholders.
	/// </summary>
	public const int UI_OC_NOACCOUNTNO = 6094;
	/// <summary>
	/// Both templates take {0}, the row.
	/// </summary>
	public const int UI_NO_FIELDNAME = 6096;
	/// <summary>
	/// Both templates take {0}, the map, and {1}, the row.
	/// </summary>
	public const int UI_FMAP_NOKEYORVAL = 6098;
	/// <summary>
	/// Both templates take {0}, the map, and {1}, the row.
	/// </summary>
	public const int UI_FMAP_DUPKEY = 6100;
	/// <summary>
	/// Neither template has placeholders.
	/// </summary>
	public const int UI_EMAIL_NOTDEF = 6102;
	/// <summary>
	/// UI_TARGDBINIT and UI_FILESAVE have separate values, so error-text lookup distinguishes
	/// them.
	/// </summary>
	public const int UI_TARGDBINIT = 6104;
	/// <summary>
	/// Only errMsgs has an entry for this code, and it has no placeholders.
	/// </summary>
	public const int UI_FILESAVE = 6105;
	/// <summary>
	/// Its error template is "{0}" alone, so the first argument becomes the whole text: ("Disk
	/// full") gives "Disk full". With no parms the format throws, so the result is "{0}" followed
	/// by the invalid-parameter note.
	/// </summary>
	public const int UI_MVEX = 6106;

    /// <summary>
    /// This must stay declared above helpMsgs and errMsgs. Static field initialisers run in textual
    /// order, so if it moved below the arrays it would still be null while they are built. C#
    /// concatenates null as an empty string, so every multi-line template would silently lose its
    /// line breaks. On Windows this is "\r\n".
    /// </summary>
    private static string NL = System.Environment.NewLine;

          // error messages for general - Help
    private static readonly IntToStr[] helpMsgs = 
      {
	new IntToStr(MVErrors.UI_MVEX,"Please examine the error message carefully for an indication about the problem"),
	new IntToStr(MVErrors.UI_SELECTTABLEORSQL,"You need to specify what data to read from the source database."+NL+"To do this, go to the tab \"Select Source Records\" and EITHER"+NL+"    Select a table from the table dropdown box"+NL+"OR"+NL+"    Write a SQL SELECT statement in the SQL text box."),
	new IntToStr(MVErrors.UI_SELECTTABLE,"You need to specify what data to read from the source database."+NL+"To do this, select a table from the table dropdown box."),
	new IntToStr(MVErrors.UI_WRONGLICENSE,"Either the SOURCE or the TARGET connector must be of the type specified in the license."+NL+"You can EITHER"+NL+"   Go to Tools - License Manager and select the correct license for the connectors being used"+NL+"OR"+NL+"    Change one of the connectors to the type specified in the license you have selected"),
	new IntToStr(MVErrors.UI_NOSRCCON,"Please select a valid SOURCE connector from the source connector drop down."+NL+"You can use the browse button to the right to find or create a connector"),
	new IntToStr(MVErrors.UI_NOTARGCON,"Please select a valid TARGET connector from the target connector drop down."+NL+"You can use the browse button to the right to find or create a connector"),
	new IntToStr(MVErrors.UI_SRCANDTARGSAME,"You cannot use the same connector as both the SOURCE and the TARGET"+NL+"You can use the same data repository as the source and target (for example, for a global update)"+NL+"but you must create two connectors"),
	new IntToStr(MVErrors.UI_GETPHYSDB,"Some possible causes of problems when opening a data connection include:"+NL+"1.  The connector has not been properly configured in the Connector Manager"+NL+"2.  The connector has been removed from the connector library"),
	new IntToStr(MVErrors.UI_OPENPHYSDB,"Some possible causes of problems when opening a data source include:"+NL+"1.  The SQL statement has a syntax error"+NL+"2.  Tables or fields mentioned in the SQL do not exist (perhaps misspelt)"),
	new IntToStr(MVErrors.UI_CLOSEPHYSDB,null),
	new IntToStr(MVErrors.UI_UPDATEPREVIEW,"An error when updating the preview pane is normally caused by an error in the source SQL statement."+NL+"Check it for syntax errors and misspelt table and field names"+NL+"It can also be caused if you have changed the schema of the incoming record"+NL+"and the expressions on the 'Add Fields' tab are no longer valid"+NL+"It may also becaused by a problem with the target if one of the expressions references the target connector."),
	new IntToStr(MVErrors.UI_CHANGETAB,"When changing tabs, the state of all preceeding tabs will be saved."+NL+"The error was probably caused by this process."+NL+"Examine the detailed error message carefully; it should indicate where the error was."),
	new IntToStr(MVErrors.UI_INDEX_PKEXPRMISSING,"Go to the \"Relationships\" tab for table {0}"+NL+"The Primary Key expression must be assigned"),
	new IntToStr(MVErrors.UI_INDEX_FKEXPRMISSING,"Go to the \"Relationships\" tab for table {0}"+NL+"This is a child table but no Foreign Key expression has been assigned"), 
	new IntToStr(MVErrors.UI_INDEXFIELDNOTMAPPED,"When you create a match, both the source and target must be specified"),
	new IntToStr(MVErrors.UI_INPUTNOTMAPPEDTOOUTPUT,"When you create a map, both the source and target must be specified"),
	new IntToStr(MVErrors.UI_OUTPUTNOTMAPPEDTOINPUT,"When you create a map, both the source and target must be specified"),
	new IntToStr(MVErrors.UI_PARSEERROR,"Typical errors when parsing an expression include:"+NL+"1. Brackets not matching - for each ( there must be a matching )"+NL+"2. Strings without quotes - each string must be in double or single quotes"+NL+"3. Field names without a # sign - a field name always looks like #MyField or #[My Field]"),
	new IntToStr(MVErrors.UI_SQLMATCHNOSQL,"Either disable SQL Matching or enter a valid SQL SELECT statement"),
	new IntToStr(MVErrors.UI_SQLMATCHBADFIELD,"Check the field names in the SQL Statement against the field names in the source record"+NL+"  1.  Field names are case sensitive"+NL+"  2.  If the field name has a space, you must surround it with [] like this: '#[My Field]'"),
	new IntToStr(MVErrors.UI_MATCH_FUZZY_NOSRCTARG,"Fuzzy matching has been selected on table {0}, but either the source or the target match expression is blank."), 
	new IntToStr(MVErrors.UI_MATCH_FUZZY_MISMATCHCLUSTER,"Fuzzy matching has been selected on table {0}, but either:"+NL+"  1. The source cluster expression is blank and the target cluster expression is not, OR"+NL+"  2. The source cluster expression is not blank and the target cluster expression is blank."),
	new IntToStr(MVErrors.UI_NOACTFORLOGEXCLUDE,"Select a different connector for logging the excluded records"),
	new IntToStr(MVErrors.UI_EMAIL_NOTDEF,"Emailing log details has been selected, but the email server has not been configured. See Tools - Email configuration."),
	new IntToStr(MVErrors.GM_NOLOGICALTBLSINSQL,"You will need to replace the logical table with the corresponding physical table"+NL+"For example, if you had:"+NL+"    \"SELECT * FROM _Contact1\""+NL+"you will need to replace this with: "+NL+"    \"SELECT * FROM CONTACT1\""+NL+"If you are exporting from GoldMine, make sure you select a physical table in the table dropdown"),
	new IntToStr(MVErrors.QAS_LAYOUTNOTDEFINED,"You will need to add a layout called INAPORT to your QAWORLD.INI file"),
	new IntToStr(MVErrors.CONED_AP_DATABASELIST,"Check that the server name is correct"),
	new IntToStr(MVErrors.CONED_SLX_SLXDATABASELIST,"Check that the server name and port numbers are correct"),
	new IntToStr(MVErrors.CONED_SLX_SQLDATABASELIST,"Check that the server name is correct, and that you have the right username and password.  \nNote that the user has to have sufficient ownership and access rights to the SalesLogix database."),
	new IntToStr(UI_OC_NOACCOUNTNO,"The SQL SELECT statement for an Org Chart MUST include the ACCOUNTNO field."),
	new IntToStr(UI_NO_FIELDNAME,"Please provide a field name for row {0}"),
	new IntToStr(UI_FMAP_NOKEYORVAL,"Map {0} has an empty Key or Value in row: {1}. Please enter values or delete the row."),
	new IntToStr(UI_FMAP_DUPKEY,"Map {0} has a duplicate Key in row: {1}. Please enter a diffent key value or delete the row."),
	new IntToStr(UI_TARGDBINIT,"Error when initialising the target database. Check your connection in the Connector Manager."),
	new IntToStr(MVErrors.IOERROR_SAVINGPROPS,"You could try saving the file to a different location."),
      };

    // error messages for general
    private static readonly IntToStr[] errMsgs =
      {
	new IntToStr(UI_MVEX,"{0}"),
	new IntToStr(UI_SELECTTABLEORSQL,"No table selected or SQL specified"),
	new IntToStr(UI_OC_NOACCOUNTNO, "The SQL SELECT statement for an Org Chart MUST include the ACCOUNTNO field."),
	new IntToStr(UI_OC_NOSQL, "You must specify a valid SQL SELECT statement for the Org Chart."),
	new IntToStr(UI_SELECTTABLE,"No table selected"),
	new IntToStr(UI_NOSRCCON,"No source connector specified"),
	new IntToStr(UI_NOTARGCON,"No target connector specified"),
	new IntToStr(UI_WRONGLICENSE,"Incorrect license type for the connectors specified"),
	new IntToStr(UI_SRCANDTARGSAME,"The source and target connectors specified are the same."),
	new IntToStr(UI_GETPHYSDB,"There was an error when trying to open a connection."+NL+" The connector being opened was:"+NL+" {0}"+NL+" Full text of the error message:"+NL+" {1}"),
	new IntToStr(UI_OPENPHYSDB,"There was an error when trying to open a data source."+NL+" The connector being opened was:  {0}"+NL+" The SQL string being used was:    {1}"+NL+" Full text of the error message:"+NL+"  {2}"),
	new IntToStr(UI_CLOSEPHYSDB,"There was an error when trying to close a connection."+NL+" The connector being closed was:  {0}"+NL+" Full text of the error message:"+NL+" {1}"),
	new IntToStr(UI_UPDATEPREVIEW,"There was an error when trying to update the preview pane."+NL+" Source connector:  {0}"+NL+" Target connector:  {1}"+NL+" Full text of the error message:"+NL+" {2}"),
	new IntToStr(UI_CHANGETAB,"There was an error when trying to change tabs."+NL+"---------------------------------------------------------------------------"+NL+" {0}"),
	new IntToStr(UI_INDEX_PKEXPRMISSING,"Please specify the Primary Key expression for table {0}"),
	new IntToStr(UI_INDEX_FKEXPRMISSING,"Please specify the Foreign Key expression for table {0}"),
	new IntToStr(UI_INDEXFIELDNOTMAPPED,"Table {0}, Match tab, Row {1}"+NL+"The source or target expression in row {1} is blank"),
	new IntToStr(UI_INPUTNOTMAPPEDTOOUTPUT,"Table {0}, Map for {1}, Row {2}:"+NL+"  One of the source fields has been selected for mapping, "+NL+"  but you have not selected a target field to map it to."+NL+"  Check the map source column for blank cells"),
	new IntToStr(UI_OUTPUTNOTMAPPEDTOINPUT,"Table {0}, Map for {1}, Row {2}: "+NL+"  One of the target fields has been selected for mapping, "+NL+"  but you have not selected a source field to map to it."+NL+"  Check the map target column for blank cells"),
	new IntToStr(UI_PARSEERROR,"An error was encountered when parsing an expression. Error details:"+NL+"{0}"),
	new IntToStr(UI_SQLMATCHNOSQL,"In the Advanced Match tab for table {0} you enabled SQL Matching but did not supply a SQL statement"),
	new IntToStr(UI_SQLMATCHBADFIELD,"In the SQL Match expression for table \"{0}\" the field \"{1}\" does not match any field in the source record"),
	new IntToStr(UI_NOACTFORLOGEXCLUDE,"Cannot use ACT for logging excluded records"),
	new IntToStr(UI_NO_FIELDNAME,"Row {0} in the Add Fields tab does not have a field name."),
	new IntToStr(UI_FMAP_NOKEYORVAL,"Map {0} has an empty Key or Value in row: {1}. Please enter values or delete the row."),
	new IntToStr(UI_FMAP_DUPKEY,"Map {0} has a duplicate Key in row: {1}. Please enter a diffeent key value or delete the row."),
	new IntToStr(UI_EMAIL_NOTDEF,"The email configuration has not been set."),
	new IntToStr(UI_FILESAVE,"You can try to save the file to a diffrent location."),
	new IntToStr(UI_TARGDBINIT,"Error when initialising the target database."+NL+"Details: {0}"),
	new IntToStr(MVErrors.SWITCH,"Unknown switch type in {0}; value {1}"),
	new IntToStr(MVErrors.BADPARMS,"Parameters chosen for evaluation are not compatible: LEFT = {0}; RIGHT = {1}. Check that the variable types match."),
	new IntToStr(MVErrors.BADCREATEPARMS,"Bad parameters to an object creation"),
	new IntToStr(MVErrors.BADERRMSGFORMATTING,"Exception raised during formatting of previous exception error message. Original message was:- {0}"),
	new IntToStr(MVErrors.BADMATERIALISEPARMS,"Bad parameters to object materialise"),
	new IntToStr(MVErrors.NOTIMPLEMENTED,"Called something not implemented: {0}"),
	new IntToStr(MVErrors.REG_BADKEY,"Tried to read registry key {0} which does not exist"),
	new IntToStr(MVErrors.INPUTNOTMAPPEDTOOUTPUT, "Table {0}, Map for {1}:"+NL+"  One of the source fields has been selected for mapping, "+NL+"  but you have not selected a target field to map it to."+NL+"  Check the map source column for blank cells"),
	new IntToStr(MVErrors.OUTPUTNOTMAPPEDTOINPUT, "Table {0}, Map for {1}: "+NL+"  One of the target fields has been selected for mapping, "+NL+"  but you have not selected a source field to map to it."+NL+"  Check the map target column for blank cells"),
	new IntToStr(MVErrors.INDEXFIELDNOTMAPPED, "On the match tab, there is a row with a blank source or target expression"),

	new IntToStr(MVErrors.GMVERSIONUNKNOWN, "Unable to automatically establish which GoldMine version is in use."+NL+"This is probably an error with your value for the GoldMine System directory,"+NL+"which is currently set to {0}."),
	new IntToStr(MVErrors.FILENOTFOUND,"File {0} not found \n\nPlease try another file name."),
	new IntToStr(MVErrors.CLASSNOTFOUND,"Class {0} not found in {1}."+NL+"\nPossible that it was from an earlier version."+NL+"Contact technical support"),
	new IntToStr(MVErrors.CLASSDEFNOTFOUND,"Class definition {0} not found in {1}."+NL+"\nPossible that it was from an earlier version."+NL+"Contact technical support"),
	new IntToStr(MVErrors.INSTANTIATIONERROR,"Error instantiating class {0} in file {1}."+NL+"\nPossible that it was from an earlier version."+NL+"Contact technical support"),
	new IntToStr(MVErrors.ILLEGALACCESS,"Illegal access instantiating class {0} in file {1}."+NL+"\nPossible that it was from an earlier version."+NL+"Contact technical support"),
	new IntToStr(MVErrors.IOERROR,"IO Error trying to open {0}"+NL+"\nPossible problems: "+NL+"1. Check the full path name - a directory might not exist. "+NL+"2. The file might be corrupted "+NL+"3. The file might be in use by another application."),
	new IntToStr(MVErrors.IO_BADENCODING,"Unsupported encoding option to InputStreamReader"),
	new IntToStr(MVErrors.IO_READSTREAM,"IO error when reading file"),
	new IntToStr(MVErrors.IOERROR_LOADINGPROPS,"IO Error trying to open {0}"+NL+"\nThe problem is probably that it is from an older version."+NL+"Contact support@vendor.example for assistance"),
	new IntToStr(MVErrors.IOERROR_SAVINGPROPS,"IO Error trying to save to {0}"+NL+"\nCheck that: "+NL+"  1. the file name is valid, "+NL+"  2. that you have permissions on the target folder"+NL+"  3. that the target drive has sufficient space available."),
	new IntToStr(MVErrors.IOERROR_LOADINGTEXTMAP,"IO Error trying to open {0}"+NL+"\nThe problem is probably that it is from an older version, or that the file doesn't exist."+NL+"You will need to create it again."),
	new IntToStr(MVErrors.SRCF_INCORRECT_NUM_FLDS,"Record Number {0} you are importing has a different number"+NL+"of fields than the number of fields defined in the header"+NL+"of the CSV file"),
	new IntToStr(MVErrors.SRCF_NOFILESFOUND,"No source files found in the path {0}"),
	new IntToStr(MVErrors.PROP_VERSION,"IPI file {0} is un-recognised Version: {1}"+NL+" May have been created by a more recent version of Inaport than"+NL+" the version you are running."),
	new IntToStr(MVErrors.PROP_FIELDNAME,"IPI file has an un-recognised property field: {0}"+NL+" May have been created by a more recent version of Inaport than"+NL+" the version you are running."),
	new IntToStr(MVErrors.PROP_ERROR,"IPI file property values appear corrupt"+NL+" May have been created by a more recent version of Inaport than"+NL+" the version you are running."),
	new IntToStr(MVErrors.PROP_IPVEC_BADELT,"IPI file IPVector has unknown element type {0}"+NL+" May have been created by a more recent version of Inaport than"+NL+" the version you are running."),
	new IntToStr(MVErrors.IP_BADPARAMS,"Bad parameter:  {0} \nUsage:\tinaport  -[s|n|b]varName:varValue  [fileName.ipi]\n\tYou may declare zero or more variables\n\tIf you supply a file name ending in .ipi, the GUI user interface\n\twill not be started, and the import will be run straight away."), 
	new IntToStr(MVErrors.IP_WRONGVERSION,"The version of Inaport you are executing is intended for a Windows NT/2000/XP PC, \nbut you are running it on a Windows 95/98/Me Operating Systems.\nGo to http://www.vendor.example/Home/ProdDownload.shtml and download the latest executable for Windows NT/2000/XP."),
	new IntToStr(MVErrors.IP_WRONGVERSION98,"The version of Inaport you are executing is intended for a Windows 95/98/Me PC, \nbut you are running it on a Windows NT/2000/XP Operating Systems.\nGo to http://www.vendor.example/Home/ProdDownload.shtml and download the latest executable for Windows NT/2000/XP."),
	new IntToStr(MVErrors.UPDATEGRID_FAIL,"Error when updating the filtered records grid\n This is a known but unsolved problem\n Try ticking the 'Prevent updating of grid' checkbox and re-running"),

	new IntToStr(MVErrors.GM_BADLINKERROR,"Could not link to the GoldMine DLL {0}."+NL+"Check that GoldMine has been installed at the location specified by Inaport Tools->Options->GoldMine->System Files Dir."+NL+"In addition check the version setting in Tools->Options->GoldMine to make sure that the correct version (5 or 6) is selected"),
	new IntToStr(MVErrors.UNKNOWNPROFILETYPE,"Unknown profile type {0} in file {1}"),

	new IntToStr(MVErrors.SYS_UNAUTHORISEDACCESSEXCEPTION, "Unauthorised Access Exception when accessing:  {0}"+NL+"\nYou will need to grant read and possibly write permission to the file."),
	new IntToStr(MVErrors.SYS_IO_COPY_DIRNOTFOUND, "Directory Not Found Exception when accessing one of:  Source path: {0}  Target path: {1}"),
	new IntToStr(MVErrors.SYS_IO_COPY, "IO Exception when copying file  Message:     {0}  Source path: {1}  Target path: {2}"),
	new IntToStr(MVErrors.SYS_IO_COPY_NOSRC, "File Not Found error when attempting to copy file: {0}"),
	new IntToStr(MVErrors.SYS_IO_COPYPERM, "Permissions Exception when copying file  Message:     {0}  Source path: {1}  Target path: {2}"),
	new IntToStr(MVErrors.SYS_IO_COPYSYSERR, "System.Exception when copying file  Message:     {0}  Source path: {1}  Target path: {2}"),
	new IntToStr(MVErrors.SYS_IO_DIRNOTFOUND, "Directory Not Found Exception when accessing: '{0}'"),
	new IntToStr(MVErrors.SYS_IO_FILENOTFOUND, "File Not Found Exception when accessing: #{0}#"),
	new IntToStr(MVErrors.SYS_IO_IOEXCEPTION, "IO Exception when accessing: #{0}#"),
	new IntToStr(MVErrors.SYS_IO_SYSEXCEPTION, "System.Exception when during file I/O  Message:     {0}  File path:   {1}"),
	new IntToStr(MVErrors.SYS_IO_WRITESTREAM, "IO Exception when writing to file  Message:\t\t{0}  Target path:\t{1}"),
	new IntToStr(MVErrors.SYS_SOAPHEADEREX, "Soap Header Exception when accessing Web Services:  Message: {0}  Type:    {1}"),
	new IntToStr(MVErrors.SYS_SOAPEX, "Soap Exception: {0}"),
	new IntToStr(MVErrors.SYS_SERVICEFAULT, "ServiceModel.FaultException: {0}"),
	new IntToStr(MVErrors.SYS_NETWEBEX, "Net Web Exception when accessing Web Services:  Message: {0}"+NL+"  Type:    {1}"),
	new IntToStr(MVErrors.SYS_XMLEX, "Xml Exception when accessing Web Services:  Message: {0}  Type:    {1}"),
	new IntToStr(MVErrors.SYS_HTTPWRITE, "HTTP Write exception:  Message: {0}  Type:    {1}"),
	new IntToStr(MVErrors.EMAIL_FAIL, "Error when sending email message: {0}"),
	new IntToStr(MVErrors.EMAIL_NO_SERVER, "No EMAIL server specified."),
	new IntToStr(MVErrors.EMAIL_NO_TOFROM, "Tried to send and email, but no TO or FROM email address supplied."), 
 
	new IntToStr(MVErrors.GM_NOTINSTALLED,"Couldn't find GM5S32.DLL or GM6S32.DLL\n"+NL+"\tPossible that GoldMine not installed on this machine\n\tThe DLL files should be in c:\\Windows\\System directory"),
	new IntToStr(MVErrors.GM_BADSQLLOGON,"Invalid user name or password for GoldMine SQL login\n"+NL+"\tCheck settings in Tools - Options - GoldMine"),
	new IntToStr(MVErrors.GM_BDEFAIL,"BDE failed to load"),
	new IntToStr(MVErrors.GM_FINDLICFILE,"Cannot find GoldMine license file\n"+NL+"  Check that you have read permissions on the GoldMine system directory and that the GM.ini sysdir parameter is not using a mapped drive."),
	new IntToStr(MVErrors.GM_LOADLICFILE,"Cannot load GoldMine license information"+NL+"  If you are using GoldMine on SQL Server, check the user id has SQL login permissions"+NL+"  If you have GoldMine running, try closing it"+NL+"  If the problem persists, you may need to modify the BDE SharedMem value; see FAQ on the web site"),
	new IntToStr(MVErrors.GM_READLICINFO,"There was an error when reading the license information from GoldMine. Result code: {0}"), 
	new IntToStr(MVErrors.GM_BADGMLOGON, "Invalid user name or password for GoldMine logon"),
	new IntToStr(MVErrors.GM_BADGM5S32DLL, "Could not find GM5S32.DLL file for linking.\n Check GoldMine is installed correctly"),
	new IntToStr(MVErrors.GM_BADCONTACTDIR, "Could not find Contact Set directory."+NL+"Check that you have specified the correct path. The paths supplied were:"+NL+"System Directory:       {0}"+NL+"GMBase Directory:       {1}"+NL+"Contact Set Directory:  {2}"),
	new IntToStr(MVErrors.GM_BADGMBASEDIR, "Could not find GM Base Files directory."+NL+"Check that you have specified the correct path. The paths supplied were:"+NL+"System Directory:       {0}"+NL+"GMBase Directory:       {1}"+NL+"Contact Set Directory:  {2}"+NL+"  If you are using GoldMine on SQL Server,"+NL+"  check the user id has SQL login permissions"),
	new IntToStr(MVErrors.GM_UNKNOWNBDEERROR, "Unknown error code returned from LoadBDE: {0}"),

	new IntToStr(MVErrors.GM_USERACCESSNOTSET, "There was a problem logging into the BDE. "+NL+"1. Check that the user ({0}) used in this connector has the SQL Server user name and password set in the Access tab in GoldMine."+NL+"2. Try going to Start - Control Panel - BdeAdmin and logging in to the database"),

	new IntToStr(MVErrors.GM_DSRANGE_FAIL, "Fail in GoldMine DS_Range function\nError msg: {0}\nTable:   {1}    Index: {2}\nStart:   {3}    Stop: {4}\nFields:  {5}    Filter: {6}"), 
	new IntToStr(MVErrors.GM_DSQUERY_FAIL, "Fail in GoldMine DS_Query function\nError msg: {0}\n"), 
	new IntToStr(MVErrors.GM_GETRANGEIP_FAIL, "Fail in getRangeIP function\nError msg: {0}\nSQL = {1}"), 
	new IntToStr(MVErrors.GM_GETRANGE_FAIL, "Fail in getRangeIP function\nError msg: {0}\nSQL = {1}"), 
	new IntToStr(MVErrors.GM_SEEKFILE, "The directory must contain the file\n\n    {0}\n\nPlease try again"),

	// from DSRecord
	new IntToStr(MVErrors.GM_SETORDERFAIL, "Fail setting index {0} with value {1}\n"), 
	new IntToStr(MVErrors.GM_SEEKFAIL, "Fail seeking on index {0} with value {1}\n"), 
	new IntToStr(MVErrors.GM_READFAIL, "Fail reading field {0} in Goldmine table with handle {1}\n  Errorr message: {2}"),
	new IntToStr(MVErrors.GM_WRITEFAIL, "Fail writing field {0} in Goldmine table with handle {1}\n"),

	// Dsdatabase
	new IntToStr(MVErrors.GM_OPENTABLEFAIL, "Fail opening GoldMine table {0}\n"), 
	new IntToStr(MVErrors.GM_CLOSETABLEFAIL, "Fail closing GoldMine table with handle {0}\n"),

	// Dsdatabase
	new IntToStr(MVErrors.GM_APPENDFAIL, "Fail appending to GoldMine table with handle {0}\n"), 
	new IntToStr(MVErrors.GM_DELETEFAIL, "Fail deleting row from GoldMine table with handle {0}\n"), 
	new IntToStr(MVErrors.GM_UNLOCKFAIL, "Fail unlocking GoldMine table with handle {0}\n"), 

	new IntToStr(MVErrors.PASSWD_INCORRECT, "Incorrect password - please try again"),
	new IntToStr(MVErrors.GM_APPEND_INFOMINE, "Append to GoldMine INFOMINE failed"),
	new IntToStr(MVErrors.GM_REPLACE_INFOMINE, "Error writing to field in INFOMINE"),

	// from GM6Broker
	new IntToStr(MVErrors.GM_BADPROFILEHDR, "Bad profile header when loading profiles"), 
	new IntToStr(MVErrors.GM_NOCONTACTFORPROFILE, "Couldn't find contact for Profile"),

	// from GM6physideb
	new IntToStr(MVErrors.GM_OPEN_NONGMTABLE, "Tried to open a non-GoldMine table in GMPhysDB - {0}"),

	// from GMBroker
	new IntToStr(MVErrors.GM_OPENCONTACTFAIL, "Fail to open main Contact table (CONTACT1.DBF, CONTACT2.DBF)"), 
	new IntToStr(MVErrors.GM_OPENDETAILFAIL, "Fail to open Detail table (CONTSUP.DBF)"), 
	new IntToStr(MVErrors.GM_APPENDCONTACT, "Could not lock CONTACT table for append"),
	new IntToStr(MVErrors.GM_APPENDCONTACT2, "Could not lock CONTACT2 table for append"),
	new IntToStr(MVErrors.GM_APPENDCONTSUP, "Could not lock CONTSUP table for append"),
	new IntToStr(MVErrors.GM_APPENDLOOKUP, "Could not lock LOOKUP table for append"),

	new IntToStr(MVErrors.GM_OPENHISTFAIL, "Fail to open History Table (CONTHIST.DBF)"), 
	new IntToStr(MVErrors.GM_APPENDHIST, "Could not lock History Table for append"), 

	new IntToStr(MVErrors.GM_OPENOPPFAIL, "Fail to open Opportunity Table (OPMGR.DBF)"), 
	new IntToStr(MVErrors.GM_APPENDOPP, "Could not lock Opportunity Table for append"), 

	new IntToStr(MVErrors.GM_OPENCALFAIL, "Fail to open Calendar Table (CAL.DBF)"), 
	new IntToStr(MVErrors.GM_APPENDCAL, "Could not lock Calendar table for append"),

	new IntToStr(MVErrors.GM_OPENMAILBOXFAIL, "Fail to open Mail Box Table (MAILBOX.DBF)"),
	
	new IntToStr(MVErrors.GM_REFERRAL_BADTARGET, "Could not identify the target contact for referral\n  Parent Acnt No = {0}\n  Target Acnt No = {1}"),

	new IntToStr(MVErrors.GM_DONTKNOWINDEX, "Inaport does not know which index to use for GoldMine table {0}"+NL+"\nContact PeltaTec support on support@vendor.example"),
	new IntToStr(MVErrors.GM_NOINDEXSELECTED, "Index has not been selected in step 7 of the Import Wizard"),
	new IntToStr(MVErrors.GM_GETRANGERETURNEDNULL, "Goldmine getRange returned null, there may be a database error."),
	new IntToStr(MVErrors.GM_OPENOPMGRFAIL, "Fail to open OppMgr Table (OPPMGR.DBF)"), 
	new IntToStr(MVErrors.GM_OPENSOURCEFAIL, "Fail opening the GoldMine source."), 
	new IntToStr(MVErrors.GM_INSUFFICIENTPRIVILEGES, "The user does not have Master privileges, and cannot carry out required operations."), 
	new IntToStr(MVErrors.GM_BUFFERREADOVERRUN, "There has been a buffer over run when parsing a buffer returned from DS_FETCH, please contact support"), 
	new IntToStr(MVErrors.GM_RECDELIMINFLD, "Eend of record delimiter when parsing a field."), 
	new IntToStr(MVErrors.GM_NORECDELIMINFLD, "Expected to find a record delimiter when parsing a buffer, and one was not found"), 
	new IntToStr(MVErrors.GM_APNOTFOUND, "No Automated Process with the code {0} was found"),
			
	new IntToStr(MVErrors.GM_CONFIGSETTINGSBAD, "The GoldMine configuration settings are corrupt, please contact Support for assistance"), 

	new IntToStr(MVErrors.GM_OPENSTREAM_EXCEPTION, "Exception thrown in DS_Query in OpenStream"+NL+"  Exception message:  {0}"+NL+"  SQL:  {1}"+NL+"  Filter:  {2}"), 
	new IntToStr(MVErrors.GM_OPENSTREAM_FAIL, "DS_Query in OpenStream returned fail(0) or error(-1)"+NL+"  Return value:  {0}"+NL+"  SQL:  {1}"+NL+"  Filter:  {2}"), 
	new IntToStr(MVErrors.GM_BADPROFILENAME, "The detail header name is blank.  Please open the profile and check that the header has been selected on the mapping step."), 

	new IntToStr(MVErrors.GM_QUERYCSFAIL, "Fail reading STATUS and MERGECODES for additional contact id: {0}"), 
	new IntToStr(GM_NOLOGICALTBLSINSQL,"The GoldMine connector does not currently support using Inaport logical tables in SQL statements"+NL+"You will need to replace the logical table with the corresponding physical table"+NL+"For example, if you had:"+NL+"    \"SELECT * FROM _Contact1\""+NL+"you will need to replace this with: "+NL+"    \"SELECT * FROM CONTACT1\""+NL+"If you are exporting from GoldMine, make sure you select a physical table in the table dropdown"),

	// FORMULAEError, 
	new IntToStr(MVErrors.F_EXCEPTION,"Exception thrown when evaluating function {0}."+NL+"Exception Type:  {1}"+NL+"Message:         {2}"), 
	new IntToStr(MVErrors.F_BADARGCOUNT,"Function {0} requires {1} arguments\n{2} were supplied."),

	new IntToStr(MVErrors.F_RRMISSINGVAL,"Round robin list does not hold value: {0}"),

	new IntToStr(MVErrors.F_MALFORMEDREGEXP, "The regular expression {0} is not correct."),

	// TablesFormulae, 
	new IntToStr(MVErrors.F_BADTABLESFILE, "The tables file {0} could not be read.\nPossibly from a different version of Inaport"),

	// Function_ParseDate, 
	new IntToStr(MVErrors.F_PARSEDATE, "The text {0} could not be recognised as a date in the format: {1}"),
	new IntToStr(MVErrors.F_GVAR_PARSEDATE, "The text {0} could not be recognised as a date"+NL+" Global variable dates must be formatted as 'yyyy/MM/dd HH:mm'"),

	// Operator_EQ_NE, 
	new IntToStr(MVErrors.F_BADBOOLPARMS, "Left side and right side of Boolean test must be same type"),

	// ExpressionSyntaxTree, 
	new IntToStr(MVErrors.F_EXPRNOTBOOL, "Tab: {0}  Column: {1}  Row: {2}"+NL+"The expression  {3}  does not give a True or False result"),
	new IntToStr(MVErrors.F_PARSEERROR_EXPRTAB, "Tab: {0}  Column: {1}  Row: {2}"+NL+"The expression  {3}  could not be parsed"),
	new IntToStr(MVErrors.F_ADDRPARSEERROR,"Tab: {0}  Expression number: {1} "+NL+"The address expression {2} could not be parsed"),
	new IntToStr(MVErrors.F_ADDRPARSEERRORCAST,"Tab: {0} \nThe expression {1} used in expresison number {2} did not return a string"),
	new IntToStr(MVErrors.F_PARSEERROR_EXPR,"The expression  {0}  could not be parsed"),

	// IndexMap, 
	new IntToStr(MVErrors.F_INDEXPARSEERROR, "There was an error when trying to parse an index expression on table {0}"+NL+"  Logical expr: \"{1}\"    Physical expr:  \"{2}\""+NL+" Check that:"+NL+"    There are matching quotes around strings"+NL+"    There are matching brackets around sub expressions"+NL+"    Add more brackets to sub expressions"),
	new IntToStr(MVErrors.F_MAPPARSEERROR, "There was an error when trying to parse a source expression in field mappings on table {0}"+NL+"  Source expression was: '{1}'"+NL+" Check that:"+NL+"    There are matching quotes around strings"+NL+"    There are matching brackets around sub expressions"+NL+"    Add more brackets to sub expressions"),

	// IPImportMap, 
	new IntToStr(MVErrors.F_BADMAPNO,"Incorrect map number: must be between 1 and 3"),

	// Function_SubStr, 
	new IntToStr(MVErrors.F_STRINGINDEX,"Substring start or end falls outside the source string"+NL+"    Source string:  {0}"+NL+"    Substring start: {1}  Substring length:  {2}"),

	// Function_ArrayNth, 
	new IntToStr(MVErrors.F_STRINGARRAYINDEX,"Index into string arry was outside bounds. Max value {0}, index provided {1}"),

	// Function_ParseNum, 
	new IntToStr(MVErrors.F_PARSENUM,"The text {0} could not be recognised as a number."),

	// Function_ParseInt, 
	new IntToStr(MVErrors.F_PARSE_INT,"The text {0} could not be recognised as an integer."),

	// Function, 
	new IntToStr(MVErrors.F_BADARGTYPE,"Incorrect argument type to function {0} - expected {1}"),
	new IntToStr(MVErrors.F_BADARGVAL,"Incorrect argument value to function {0} - expected {1}"),
	new IntToStr(MVErrors.F_BADFUNCNAME,"Function name {0}) not recognised"),

	new IntToStr(MVErrors.F_NOKEYINHASHTBLE, "Variable {0} not found"),

	// OpEvaluatormapID, 
	new IntToStr(MVErrors.F_MAPNOINPUTFIELD, "Source field {0} not found when mapping to table {1}."+NL+"  Has the schema of the source changed since the profile was built?"),

	// ExpressionSyntaxTree, 
	new IntToStr(MVErrors.F_NOTALLOWEDEXPR,"The license selected does not allow this expression {0}"),

	// Field, 
	new IntToStr(MVErrors.F_FIELDNAMENOTEXIST,"Field \"{0}\" does not exist"+NL+"Check that:"+NL+"    Your spelling of the field name is correct"+NL+"    If there are spaces in the field name, that you encase the name in square brackets"+NL+"      e.g. #[My FieldName]"),

	// Function_addlinkeddoc, 
	new IntToStr(MVErrors.F_ADDLINKDOCCUNTION,"The function addlinkeddoc() is no longer to be used.  Please map to the logical table\n_LinkedDoc."),

	//Operator_add
	new IntToStr(MVErrors.F_BADOPERANDADDARGS, "The allowed data types for the + operator are:"+NL+" number + number\t(returns number)"+NL+" number + date\t\t(returns date)"+NL+" date   + number\t(returns date)"+NL+" string + string\t(returns string)"+NL+NL+" supplied : {0}({1}) + {2}({3})" ),
	
	//Operator_sub
	new IntToStr(MVErrors.F_BADOPERANDSUBARGS, "The allowed data types for the - operator are:"+NL+" number - number\t(returns number)"+NL+" date   - number\t(returns date)"+NL+NL+" supplied : {0}({1}) - {2}({3})" ),

	//Operator_mul
	new IntToStr(MVErrors.F_BADOPERAND_MUL_ARGS, "The allowed data types for the * operator are:"+NL+" number * number\t(returns number)"+NL+NL+" supplied : {0}({1}) - {2}({3})" ),

	//Operator_div
	new IntToStr(MVErrors.F_BADOPERAND_DIV_ARGS, "The allowed data types for the / operator are:"+NL+" number / number\t(returns number)"+NL+NL+" supplied : {0}({1}) - {2}({3})" ),

	new IntToStr(MVErrors.F_EXPR_NOTSTRING, "The expression '{0}' does not return a string"),

	// parseTarget
	new IntToStr(MVErrors.F_TRGNOTRECOGNISED,"The target '{0}' is not a recognised target."+NL+"Please see the help for the list of allowed targets"),
	
	// parseDelivery
	new IntToStr(MVErrors.F_DELOPERNOTRECOG,"The operation '{0}' you have entered is not recognised"+NL+"Please see the help for the list of allowed operations"),

	// parseNotes
	new IntToStr(MVErrors.F_NOGMDATE,"Note field did not contact a recognisable GoldMine notes date"+NL+"Date format required is MMMM d yyyy at hh:mma"+NL+"Date string found was: {0}"+NL+"Field data was:  {1}"),

	// parseSource
	new IntToStr(MVErrors.F_NOTDORA,"The 2nd argument must be a single \"D\" or \"A\" to represent the LEADSOURCE as a DESCRIPTION or ABBREVIATION respectively"),

	// parseProductValue
	new IntToStr(MVErrors.F_NOTNORI,"The 2nd argument must be a single \"N\" or \"I\" to represent the PRODUCT VALUE as a NAME or ACTUALID respectively"),

	//Operator_add
	new IntToStr(MVErrors.F_UNEXPECTEDNUMERICTYPE, "The (0) argument passed to the (1) operation has an unexpected numeric type" ),

	new IntToStr(MVErrors.F_BADUSNUMBERPARM,"The number supplied cannot be converted to US phone format - too many or too few characters"),
	new IntToStr(MVErrors.F_BADSOURCEFLDNAME,"The field {0} does not exist in the Source Record, please check your profile"),

	//Function_getSLXConnAlias
	new IntToStr(MVErrors.F_NOSLXCONNECTOR,"No SalesLogix connector found for function {0}"),
	new IntToStr(MVErrors.F_NOCONNECTOR,"Connector: '{0}' not found for function {1}"),

	// Function_getMSCRMConnAlias
	new IntToStr(MVErrors.F_NOMSCONNECTOR,"No Microsoft Dynamics CRM connector found for function {0}"),

	// Function_getSFCRMConnAlias
	new IntToStr(MVErrors.F_NOSFCONNECTOR,"No Salesforce CRM connector found for function {0}"),

	// Function dbselect
	new IntToStr(MVErrors.F_DBEXECSQL_NOMATCH,"dbselect() found no results for SQL : {0}"),
	new IntToStr(MVErrors.F_DBEXECSQL_MULTMATCH,"dbselect() found more than one result for SQL : {0}"),

	// Function dblookup
	new IntToStr(MVErrors.F_DBLOOKUP_NOMATCH,"dblookup() found no results for SQL : {0}"),
	new IntToStr(MVErrors.F_DBLOOKUP_MULTMATCH,"dblookup() found more than one result for SQL : {0}"),

	// Function param()
	new IntToStr(MVErrors.F_SQLPARAMINDEX,"Invalid parameter index in SQL string:  {0}"),

	// Function FormatNumber()
	new IntToStr(MVErrors.F_BADCULTURE,"Invalid culture designator in call to : {0}"),

	// Function date_format()
	new IntToStr(MVErrors.F_FMTDATEERR,"Error when trying to format a date: {0}"),

	// Function getAcntMgrUserID()
	new IntToStr(MVErrors.F_SLXNODEFACNT,"No user mapping found for {0}, and no default account manager ID supplied. NOTE: cannot map account manager to a team."),

	// Function pk()
	new IntToStr(MVErrors.F_PKBADALIAS,"Invalid table alias for pk() expression. Alias supplied was: {0}"),

	// Regex MVRegEx
	new IntToStr(MVErrors.F_REGEX,"Error when building regular expression: {0}."+NL+"Error message:  {1}"),
	
	// function sfprofile
	new IntToStr(MVErrors.F_MAPNOTFOUND,"File or map in file not found. File: {0}  Map: {1}"),
	
	// function invokeandwaitforpredicate
	new IntToStr(MVErrors.F_EXECNOTEXIT,"The process {0} has not completed in the allowed time of {1} seconds"),
	// function invokeandwaitforpredicate and process
	new IntToStr(MVErrors.F_PROCERROR,"Error when starting or running process {0}"+NL+"Error message:  {1}"),


	// Function_PostOpFunctions
	new IntToStr(MVErrors.F_POST_GUARDNOTBOOL, "Post operation guard expression did not return True or False. Table {0}   Expression: {1}"),
	new IntToStr(MVErrors.F_POST_EVALFAIL, "Post operation evaluation expression failed. Table {0}  Expression: {1}  Error {2}"),
			
	//Function_PI
	new IntToStr(MVErrors.F_PI_AGEX, "PI( function exception: {0} "),

	// parseSource
	new IntToStr(MVErrors.F_NODEFUSERID,"No mapped USERID found for {0} and no default supplied"),


	new IntToStr(MVErrors.FLD_NOTDATE,"Row {0}: the text {1} is not a date in format {2}"), 
	new IntToStr(MVErrors.FLD_NOTNUM,"Row {0}: the text {1} could not be recognised as a number"), 
	new IntToStr(MVErrors.FLD_TYPENOTSELECTED,"Row {0}: the variable type has not been selected"), 
	new IntToStr(MVErrors.FLD_BADCHARSINNAME,"The fieldname \"{0}\" contains the following illegal character : \"{1}\". Either rename the field in the source data or use an \"AS\" clause in the SQL select to rename the field"),

	new IntToStr(MVErrors.FLD_NOTEXIST,"Tried to add a value to field name: {0} and it is not in the record schema."+NL+"  Check your field mappings to make sure that all the fields being mapped still exist"),

	// ACTDatabase
	new IntToStr(MVErrors.ACT_OPENFAIL,"Error when opening the specified ACT database"+NL+"  ACT Database:  {0}"+NL+"  ACT Error Code:  {1}"),

	// ACTDatabase.complex... functions
	new IntToStr(MVErrors.ACT_UNKNOWNTABLE, "Unknown table name: {0}"),

	// ACTRecord
	new IntToStr(MVErrors.ACT_READFAIL,"Error when reading a record from ACT: {0}"),
	new IntToStr(MVErrors.ACT_WRITEFAIL,"Error when writing a data value to ACT: error: {0}   field: {1}  value: {2}"),
	new IntToStr(MVErrors.ACT_GETSCHEMAFAIL,"Error when getting table schema from ACT: {0}"),
	new IntToStr(MVErrors.ACT_FINDENTITYFAIL,"Fail when trying to find {0} with id: {1}"),
	new IntToStr(MVErrors.ACT_FINDCONTACTFAIL,"Could not find parent Contact id: {0} for child {1} with id {2}"),
	new IntToStr(MVErrors.ACT_MUSTHAVECONTACT,"The CONTACT table must be a parent of the {0} table to do an insert operation."),
	new IntToStr(MVErrors.ACT_FINDCOMPANYFAIL,"Could not find parent Company id: {0} for child {1} with id {2}"),

	
	new IntToStr(MVErrors.ACT_OPP_MUSTHAVEPROCESSANDSTAGE,"ACT Opportunity: You must specify BOTH the Process Name and Stage when creating an Opportunity, or trying to update the Stage"),
	new IntToStr(MVErrors.ACT_OPP_STAGENOTFOUND,"ACT Opportunity: Stage name {0} not found in ProcessName {1}"),
	new IntToStr(MVErrors.ACT_OPP_PROCESSNOTFOUND,"ACT Opportunity: Process name {0} not found"),
	new IntToStr(MVErrors.ACT_OPP_PRODMUSTHAVE_NAME_NO_DESC,"ACT OpportunityProduct: You must specify ALL of ProductName, ItemNumber and Price when adding a Product to an Opportunity"),
	new IntToStr(MVErrors.ACT_OPP_BADNUMERICFORMAT,"ACT OpportunityProduct: Numeric format error when adding Product to Opportunity"),
	new IntToStr(MVErrors.ACT_OPP_NUMERICOVERFLOW,"ACT OpportunityProduct: Numeric overflow error when adding Product to Opportunity"),
	new IntToStr(MVErrors.ACT_OPP_BADSTATUS,"ACT Opportunity: Status must be one of 'Open', 'Won', 'Lost', 'InACtive' {0} was supplied."),
	new IntToStr(MVErrors.ACT_OPP_BADDATE,"ACT Opportunity: Bad date value supplied to {0}."),
	new IntToStr(MVErrors.ACT_MUSTHAVECONTACT_OR_COMP,"The CONTACT or COMPANY table must be a parent of the {0} table to do an insert operation."),
	
	// UIUtil.unpackComponent
	new IntToStr(MVErrors.ED_VAL_NOTSAVED,"Editing error - value not saved"),
	new IntToStr(MVErrors.ED_VAL_WRONGTYPE,"Value is wrong type"),

	new IntToStr(MVErrors.INDEX_NOPARENT,"No primary key for parent record"),
	new IntToStr(MVErrors.INDEX_XMLTARGIDNOTMATCHTBLPK,"The target field name in an External Match file MUST match the table primary key field"+NL+"  Table                         {0} "+NL+"  Table primary key             {1}"+NL+"  Match File Target ID Field    {2}"),
	new IntToStr(MVErrors.INDEX_DUPPRIMKEY,"There are duplicate primary key values in a table."+NL+"  You will not be able to proceed until this error is fixed"+NL+"  Table:  {0}"+NL+"  Duplicate value found:  {1}"),

	// ILocalVal
	new IntToStr(MVErrors.LV_UNSUPPORTED_TYPE,"Unsupported type to LocaleVal: class {0}"),
	new IntToStr(MVErrors.LV_NOVALTHISLOCALE,"No value at this locale"),

	// IPObservable
	new IntToStr(MVErrors.OBSERVER_WRONG_TYPE,"Tried to add incorrect type of observer: {0}"),
	new IntToStr(MVErrors.OBSERVER_ALREADY_ADDED,"Observer already in list: {0}"),
	new IntToStr(MVErrors.OBSERVER_NOT_PRESENT,"Observer not in list: {0}"),
	new IntToStr(MVErrors.OBSERVER_ILLEGAL_ACCESS,"Illegal access to method ( {0} ) for observer ( {1}) "),
	new IntToStr(MVErrors.OBSERVER_INVOC_EXCEPT,"Target method had exception ( {0} ) for observer ( {1}) "),
	new IntToStr(MVErrors.OBSERVER_ILLEGAL_ARG,"Illegal argument to method ( {0} ) for observer ( {1}) "),

	// IPObservable
	new IntToStr(MVErrors.OBSERVER_NOTATTRVAL,"Tried to add attrVal observer to non attrVal"),

	// IndexMap
	new IntToStr(MVErrors.INDEXMAP_NOTHASHMAP,"Tried to get enumeration of non-HashMap in IndexMap"),

	new IntToStr(MVErrors.METADATA_BADLYFORMED,"Failed reading metadata"),

	new IntToStr(MVErrors.ERRORINFILEWRITE,"File write failed. \n Cause: {0}"),
	new IntToStr(MVErrors.ERRORINFILEMOVE,"There was an error when moving the file {0} to {1}. \n Cause: {2}"),
	new IntToStr(MVErrors.ERRORINFILEREAD,"Unable to read the file {0}. \n Cause: {1}"),
	new IntToStr(MVErrors.ERRORINFILECOPY,"There was an error when copying file {0} to {1}. \n Cause: {2}"),
	new IntToStr(MVErrors.ERRORINFILEDELETE,"There was an error when deleting the file {0}. \n Cause: {1}"),

	// IPStatic
	new IntToStr(MVErrors.DOIT_NOLICENSE,"No license file specified. "+NL+"Go to Tools - License Manager and provide the path to your license file."),
	
	// GMBroker
	new IntToStr(MVErrors.LIC_BADGMNO,"GoldMine license number does not match license file"),
	
	new IntToStr(MVErrors.LIC_EXPIRED,"License {0} has expired"),
	new IntToStr(MVErrors.LIC_NOUPGRADE,"Software Assurance for license {0} has expired and the license is not valid for this version of the product."),
	new IntToStr(MVErrors.LIC_BADSIG,"License {0} has a bad signature"),
	new IntToStr(MVErrors.LIC_BADSIG2,"License file failed check."+NL+"Contact technical support:  support@vendor.example"), 
	new IntToStr(MVErrors.LIC_NOWRITE,"This license does not allow writing data"),
	new IntToStr(MVErrors.LIC_CREATEFAIL,"Failed to create license. \n Error message: {0}"),
	new IntToStr(MVErrors.LIC_BADFILE,"Error opening or reading license file."+NL+"Check the file name and path, and check file is not corrupted."+NL+"File name: {0}"),
	new IntToStr(MVErrors.LIC_BADPARSEDATE,"Could not parse the license date: {0}"),
	new IntToStr(MVErrors.LIC_NOTALLOWEDTYPE,"License type - {0} - is not recognised"),
	new IntToStr(MVErrors.LIC_BADSUBLICUSE,"This Inaport sub license is only valid with GoldMine Sub Site Licenses."+NL+"Please visit www.vendor.example for information about the different licenses available."),
	new IntToStr(MVErrors.LIC_BADGMSUBLICUSE,"To use Inaport with this GoldMine sub site you need an Inaport Sub Site license."+NL+"Please visit www.vendor.example for information about the different licenses available."),
	new IntToStr(MVErrors.LIC_INVALID_KEYVALUE,"This license selected does not have a valid key value."+NL+" License key value is  {0}"+NL+" Database key value is {1}"),
	new IntToStr(MVErrors.LIC_UNSUPPORTEDTARGDB,"The target database that you have selected is not currently supported."),
	new IntToStr(MVErrors.LIC_UNKNOWNVERSION,"The license is an unknown version ( {0} ) for this version of Inaport."+NL+" Contact technical support:  support@vendor.example"),

	new IntToStr(MVErrors.LIC_WILDCARD,"This license does not allow the use of wildcards in the source file name fields."),
	new IntToStr(MVErrors.LIC_CONNNOTALLOWED, ("The connector that you have chosen is not of the required level for the operation you have chosen."+NL+"The Product {0} requires a {1} license.")),

	new IntToStr(MVErrors.LIC_MOVEFILE_CHGNEXT, ("This license does not allow the moving of source files, or changing their file extension.")),

	new IntToStr(MVErrors.LIC_LOADFAIL, ("The was a problem when trying to open the license file {0}. Error message {1}")), 
	new IntToStr(MVErrors.LIC_OLDLICENSE, ("OLD FORMAT LICENSE: The license mechanism was changed with version 6.1. "+NL+"You will need to contact support with your old license number to get a new license.")),
	new IntToStr(MVErrors.LIC_WRONGPRODUCT,("The license provided is for {0}. It cannot be used for {1}.")),

	new IntToStr(MVErrors.LIC_ACT_NOKEY,("The license key provided - {0} - does not match your ACT! serial number. Please check the license.")),
	new IntToStr(MVErrors.LIC_ACT_NOSERNOS,("No serial numbers in ACT! license manager. Are you runing on a trial installation?")),
	new IntToStr(MVErrors.LIC_ACT_NOACT,("ACT! license information was not found. You must be running on the machine on which ACT! was installed.")),

	new IntToStr(MVErrors.LIC_EXCEPTION_IN_VALIDATE,("Error when validating license. Details:"+NL+"{0}")),
	new IntToStr(MVErrors.LIC_BAD_GENERICCOMP,("Error when validating generic license - bad company name")),

	// from com.peltatec.inaport.util.ChunkProcessing
	new IntToStr(MVErrors.STREAM_ALREADYOPEN,"Chunk I/O stream already open"),
	new IntToStr(MVErrors.STREAM_ALREADYCLOSED,"Chunk I/O stream already closed"),
	new IntToStr(MVErrors.STREAM_READONUNOPENEDSTREAM,"Read on unopened stream"),
	new IntToStr(MVErrors.STREAM_WRITEONUNOPENEDSTREAM,"Write on unopened stream"),
	new IntToStr(MVErrors.STREAM_BUFFERTOOSMALL,"Buffer length less than offset + size"),
	new IntToStr(MVErrors.STREAM_BROKERNOTSTREAMED,"Broker doesn't support IChunkedIOStream interface"),
	new IntToStr(MVErrors.STREAM_IOERROR,"Java I/O Exception in stream"),

	// Win32
	new IntToStr(MVErrors.WIN32_GETTEMPDIR_BUFTOOSMALL,"Win32 error: GetTempDir buffer too small"),
	new IntToStr(MVErrors.WIN32_GETTEMPDIR_SYSERR,"Win32 error: GetTempDir error"),
	new IntToStr(MVErrors.WIN32_GETTEMPFILENAME_SYSERR,"Win32 error: GetTempFileName error"),

	// ADODB.Broker
	new IntToStr(MVErrors.ADO_CONNECTIONFAIL,"There was an error when creating an ADO connection."+NL+"This may be a problem with the configuration of your system;"+NL+"if the error persists, contact technical support."), 
	new IntToStr(MVErrors.ADO_CONNECTIONOPENFAIL,"There was an error when opening a database connection."+NL+"{0}"+NL+"Connection string: {1}"), 
	new IntToStr(MVErrors.ADO_DATATYPENOTSUPPORTED,"Ado error: data type {0} not supported; field {1}."+NL+" Contact Peltatec on support@vendor.example for more information"), 
	new IntToStr(MVErrors.ADO_UNKNOWN_DATATYPE,"Unknown data type:  '{0}' "+NL+" Contact Peltatec on support@vendor.example for more information"), 
	new IntToStr(MVErrors.ADO_RSTOPENFAIL,"There was an error when opening the data source."+NL+"Check your parameters, such as source file names, table names and your SQL statement syntax"+NL+" If using Excel, remember that worksheet names must have quotes like `worksheet$` in SQL statements"+NL+" SQL Select string: {1}"+NL+" Connection string: {0}{2} "), 
	new IntToStr(MVErrors.ADO_GETTABLES,"There was an error when looking for the tables in the data source.\nConnection string: {0}\n {1} "), 
	new IntToStr(MVErrors.ADO_GETDATABASES,"There was an error when looking for databases on the server.\nCheck the connection parameters"+NL+"ADO Error: {1}"+NL+"Connection string: {0} "), 
	new IntToStr(MVErrors.ADO_EMPTYTABLE,"Read from empty table {0}"), 
	new IntToStr(MVErrors.ADO_CLOSEFAIL,"Error when closing table {0}"),
	new IntToStr(MVErrors.ADO_CONCLOSEFAIL,"Error when closing database connection"),
	new IntToStr(MVErrors.ADO_NEWRECORDFAIL,"Error when creating record {0}"),
	new IntToStr(MVErrors.SRC_GETRECORD,"There was an error reading a record from the data source."+NL+"{0} "),
	new IntToStr(MVErrors.ADO_GETFIELDNAMES,"There was an error in getting the field names for the table you selected"+NL+"\n===== Debug Information  ====="+NL+"{0} "),
	new IntToStr(MVErrors.ADO_INDEXDATATYPE,"Unrecognised data type when building index"),
	new IntToStr(MVErrors.ADO_EXECSPFAIL,"Error when executing stored procedure"+NL+"SQL string: {0}"+NL+"ADO Error msg: {1}"),
	new IntToStr(MVErrors.ADO_UPDATEFAIL,"Error when updating record"+NL+"SQL string: {0}"+NL+"ADO Error msg: {1}"),
	new IntToStr(MVErrors.ADO_DELFAIL,"Error when deleting record"+NL+"SQL string: {0}"+NL+"ADO Error msg: {1}"),
	new IntToStr(MVErrors.ADO_INSERTFAIL,"Error when inserting record"+NL+"SQL string: {0}"+NL+"ADO Error msg: {1}"),
	new IntToStr(MVErrors.ADO_READFAIL,"Error when reading record"+NL+"SQL string: {0}"+NL+"ADO Error msg: {1}"),
	new IntToStr(MVErrors.ADO_DOSQLFAIL,"Error when executing SQL Statement"+NL+"SQL string: {0}"+NL+"ADO Error msg: {1}"),
	new IntToStr(MVErrors.ADO_NULLCONNECTION,"The connector {0} has not been open, and the operation cannot continue"),
	new IntToStr(MVErrors.ADO_BADGMSQLPARAMS, "Cannot connect the GoldMine SQL database.  The required parameters have not been\nsetup in the Global Variables.  In order to do this set up four variables: \n  gmsqlUserName - set this to the login name for the SQL server database, e.g. sa\n  gmsqlPassword - set this to the password for the above user, if blank set it to empty string\n  gmsqlDbase    - set this to the SQL server database name, e.g. Northwind\n  gmsqlServer   - set this to the name of the server the database resides.\nIf you have received this error and the variables are set up, ensure that\n    the CASE and SPELLING of the Global Variable names are correct.\n    there are no quote marks around the strings in the Global Variable table"),
	new IntToStr(MVErrors.ADO_OPENCONINFINALIZE,"Open connection in finalise: database {0}  connection {0}"),
	new IntToStr(ADO_ERRORWITHSTOREDPROC,"There was an error when attempting to create new table IDs on table {0} in SageCRM.\nA possible cause is a known issue, as of 20/01/2005, with the SageCRM internal stored procedure.\nPlease contact support@vendor.example for more details.\n\nThe detailed error message is :\n  {1}\n"),
	new IntToStr(ADO_ERRORORACLEIDS,"There was an error when attempting to generate a new row id on an Oracle database using sequence"+NL+"Table: {0}"+NL+"Ado Error Message: {1}"),
	new IntToStr(ADO_QUERY_CAST_EX,"InvalidCastException in PhysDB.query."+NL+"Field number: {0}    Field type name: {1}"+NL+"SQL: {2}"),
	new IntToStr(ADO_NO_SCHEMA,"No schema information found for table - check the table exists in the database you are using"+NL+"Table: {0}  "+NL+"Connection: {1}"),
	new IntToStr(ADO_BADFIELDVAL,"Error when getting value for ADO field {0}."+NL+"Message: {1}"),

	new IntToStr(MVErrors.ADO_FAIL_START_TRANS,"Error when starting a transaction. Error details: "+NL+"{0}"),
	new IntToStr(MVErrors.ADO_FAIL_COMMIT_TRANS,"Error when committing a transaction. Error details: "+NL+"{0}"),
	new IntToStr(MVErrors.ADO_FAIL_ROLLBACK_TRANS,"Error when rolling back a transaction. Error details: "+NL+"{0}"),

	// SDATABroker
	new IntToStr(MVErrors.SD_QUERYFAIL,"Error querying SData. Error: {0}  Entity: {1}  Where clause: {2}"),
	new IntToStr(MVErrors.SD_EXCEPTION,"SData exception. Message: {0}    URL: {1}"),

	// Transactions
	new IntToStr(MVErrors.DB_NOTMVDATABASE,"Not a valid Inaport database"),

	// ITable
	new IntToStr(MVErrors.ITABLE_BADINDEXVAL,"Bad index value in data"),
	new IntToStr(MVErrors.ITABLE_NOMATCH,"No matching record in target"),
	new IntToStr(MVErrors.ITABLE_TOOMANYMATCHES,"Multiple matching records in target"),
	new IntToStr(MVErrors.ITABLE_NOMATCH_CHILD,"No matching record in target for the detail record"),
	new IntToStr(MVErrors.ITABLE_TOOMANYMATCHES_CHILD,"Multiple matching records in target for the detail record"),
	new IntToStr(MVErrors.ITABLE_ALLREADYEXISTS,"Record already exists"),

	new IntToStr(MVErrors.ISINK_RECSCHEMA,"Fail opening record schema for {0}\nError Message :\n\t\t- {1}"),
	new IntToStr(MVErrors.ISINK_CONOPEN,"Fail opening connection to {0}"),

	// IndexMatchExpr.open
	new IntToStr(MVErrors.INDEX_MATCHEXPRNOTSTRING,"Match expression {0} did not return a string"+NL+" {1}"),

	// IpRecord
	new IntToStr(MVErrors.IREC_NOFLDSCHEMA, "Tried to add a field called {0} to ITRecord where field schema does not exist"),

	// IpField
	new IntToStr(MVErrors.IFLD_NOTDATETYPE,"Field {0} does not have a valid date"),
	new IntToStr(MVErrors.IFLD_DEEPCOPYFAIL,"Failed doing deep copy of field with Type: {0}"),
	new IntToStr(MVErrors.IFLD_NOTNUMTYPE,"Field {0} does not have a valid number"),
	new IntToStr(MVErrors.IFLD_NOTBOOLTYPE,"Field {0} does not have a valid boolean value (true/false); value supplied was: {1}"),

	// FieldSchema
	new IntToStr(MVErrors.ISCH_NAMEEXISTS,"Adding field name {0} - already exists in record schema"+NL+"\n Check your field names (column headings) and make sure"+NL+" that there are no duplicates"),

	// Map
	new IntToStr(MVErrors.MAP_BADFLDID,"Retrieving un-initialised field ID from Map Pair"+NL+" Try opening the IPI file in the Wizard and checking the field mappings"),
	new IntToStr(MVErrors.MAP_BADFLDNAME,"Retrieving un-initialised field name from Map Pair"+NL+" Try opening the IPI file in the Wizard and checking the field mappings"),

	new IntToStr(MVErrors.MAP_BADINFLDSCHEMA,"Could not find input field for id {0}"+NL+" Your input data schema may have changed"+NL+" Have fields been added or deleted?"),
	new IntToStr(MVErrors.MAP_BADOUTFLDSCHEMA,"Could not find output field for id {0}"+NL+" Your GoldMine schema may have changed"+NL+" Check user defined fields"),
	
	//CharacterMap		
	new IntToStr(MVErrors.CMAP_BADVAL,"Characer Map: {0} is NULL or Empty"),

	// IMPORTMapTableProfile
	new IntToStr(MVErrors.IMP_NEEDMAPOPTYPE,"You must select a mapping operation type"),
	new IntToStr(MVErrors.IMP_NEEPMASTERKEYS,"You must select the input and output key fields"),

	// ODBCBroker
	new IntToStr(MVErrors.ODBC_NEEDTABLE,"You must specify a table name"),
	new IntToStr(MVErrors.ODBC_TABLENOTFOUND,"Table {0} not found in database {1}\n Probably incorrect name entered."),

	new IntToStr(MVErrors.MAP_DETAILHDRNOTFOUND,"Detail Header  \"{0}\"  not found in the requested GoldMine Contact Set\n Possibly incorrect name entered."),
	new IntToStr(MVErrors.MAP_DETAILHDRNOTCOMPLETED,"You must specify a Detail Header"),

    // MVReflection
    new IntToStr(MVErrors.REFLECT_NOSUCHMETHOD,"There has been an internal error: ("+(MVErrors.REFLECT_NOSUCHMETHOD).ToString()+")."),
    new IntToStr(MVErrors.REFLECT_INSTANTIATION_ERR,"There has been an internal error: ("+(MVErrors.REFLECT_NOSUCHMETHOD).ToString()+")."),
    new IntToStr(MVErrors.REFLECT_ILLEGAL_ACCESS,"There has been an internal error: ("+(MVErrors.REFLECT_NOSUCHMETHOD).ToString()+")."),
    new IntToStr(MVErrors.REFLECT_INVOCATION_ERR,"There has been an internal error:("+(MVErrors.REFLECT_NOSUCHMETHOD).ToString()+")."),

    new IntToStr(MVErrors.INDEX_RECISNULL,"There is a null record in the result of getFullSet"),
    new IntToStr(MVErrors.INDEX_UNIQUEKEYMISSING,"The unique key for the index is not present"),
    new IntToStr(MVErrors.INDEX_UNRECOGNISEDRECTYPE,"The unique key is of an unrecognised type"),
    new IntToStr(MVErrors.INDEX_CREATEDRECORDERROR,"There was an error whilst adding a record to the index after creating a it."),

    // IRecord
    new IntToStr(MVErrors.INDEX_PKFIELDMISSING,"Primary Key Field {0} has been mapped to, but no value is available."+NL+"Check your mappings."+NL+"Normally the primary key fields for new records will be supplied, and you should not map to them."),
    new IntToStr(MVErrors.INDEX_PKFIELDNOTALLOWED,"The primary key is not allowed to be mapped!"),
    new IntToStr(MVErrors.INDEX_UPDATE_NEWPK_DIFF_OLDPK, "Error when updating index on table: {0}; the new primary key value ( {1} ) is not the same as the old primary key value: ( {2} )"+NL+"It is very unusual for a primary key on a row to be changed. "+NL+"Check your field mappings. If that is not the issue, contact support."),
    new IntToStr(MVErrors.INDEX_BADAUTOPK, "Error when trying to obtain the SQL identity field on table {0}"),

    // ExportProfile
    new IntToStr(MVErrors.INDEX_PKEXPRMISSING, "Please specify the Primary Key expression for table {0}" ),
    new IntToStr(MVErrors.INDEX_PKSQLMISMATCH, "The number of fields returned by the SQL match expression on table {0} does not match the number of fields in the Primary Key expression: '{1}'" ),

    // IRecordMAp
    new IntToStr(MVErrors.INDEX_ADDINGNULLTOINDEX,"An attempt to add a null value to the list of Indexes has occurred."+NL+
                 "\nProbable cause is that you are doing an Update or Create operation"+NL+
                 "and the field that you are using to match is not being mapped."+NL+
                 "\nOpen the Import Setup and check that the field used for the matching is "+NL+
                 "mapped."),
    new IntToStr(MVErrors.INDEX_EXPREVAL,"There was an error when evaluating index expression  {0}."+NL+
                 " Most likely problem is the field mappings are not set up correctly"+NL+
                 "\n For CREATE RECORD -  ALL fields used in all index expressions (including PRIMARY KEY) must be mapped to"+NL+
                 "\n For UPDATE RECORD -  if any one field in an index expression is mapped to, they must ALL be mapped to"),

    // Export

    new IntToStr(MVErrors.EXP_OPENSOURCEFAIL, "The Export Wizard is unable to open the source for this export"),

    new IntToStr(MVErrors.EXP_BLANKFLD, "Blank fields are not allowed"),
    new IntToStr(MVErrors.EXP_NOTABLESETSEL, "Please select a table set"),
    new IntToStr(MVErrors.EXP_NOMASTSELBY, "Please choose a method of selecting the master records to export"),
    new IntToStr(MVErrors.EXP_NODETSELBY, "Please choose a method of selecting the detail records to export"),
    new IntToStr(MVErrors.EXP_NOSELFLDS, "Please choose the fields that you want use to select the records to export"),
    new IntToStr(MVErrors.EXP_NOSELGRP, "Please choose the group that contains the records you want to export" ),
    new IntToStr(MVErrors.EXP_NOFLDSSELECTED, "Please choose the fields that you wish to export"),
    new IntToStr(MVErrors.EXP_NOSELFIL, "Please choose the GoldMine filter you wish to usenew IntToStr("),
    new IntToStr(MVErrors.EXP_TARGNOTHINGSEL, "Please select the target for this export"),
    new IntToStr(MVErrors.EXP_NOSQLSTRING, "Please enter the SQL statement you want to use"),
    new IntToStr(MVErrors.EXP_NOOPERATIONSEL, "Please choose an operation from the list to use in the selection of records to export"),
    new IntToStr(MVErrors.EXP_BLANKADDFLD, "Please enter a name for the field that you want to add, blank names are not allowed"),
    new IntToStr(MVErrors.EXP_TARGNOFILENAME, "Please enter the target filename for this export"),
    new IntToStr(MVErrors.EXP_TARGNOXLSTABLENAME, "Please enter the desired name of the table or worksheet to export the records to"),
    new IntToStr(MVErrors.EXP_TARGNODBFBASETABLE, "Please enter or select the correct DBase table" ),
    new IntToStr(MVErrors.EXP_TARGNODBFBASEDIR, "Please enter of select the correct DBase base directory" ),
    new IntToStr(MVErrors.EXP_TARGNOSQLSERVERNAME, "Please enter the name of the SQL Server"),
    new IntToStr(MVErrors.EXP_TARGNOSQLUSERNAME, "Please enter the user name to enable connection to the SQL Server"),
    new IntToStr(MVErrors.EXP_TARGNOSQLDATABASE, "Please enter the name of the database that you wish to export the records to"),
    new IntToStr(MVErrors.EXP_TARGNOSQLTABLE, "Please enter the name of the table in the SQL Server Database that you wish to export the records to"),
    new IntToStr(MVErrors.EXP_TARGNOMDBTABLENAME, "Please enter the name of the Access database table that you wish to export the records to"),
    new IntToStr(MVErrors.EXP_SQLPARSE, "Inaport encountered a problem when trying to get the field names"+NL+"from the SQL statement."+NL+
                                    "\nCurrently Inaport does NOT support:"+NL+
                                    "        the use of '*' for field names (e.g. SELECT * FROM contact1)"+NL+
                                    "        the use of '+' for string concatenation (e.g. SELECT fld1 + fld2 as fld3 FROM contact1)"+NL+
                                    "        functions in the field name part of SQL (e.g. SELECT trim(address1) FROM contact1)"+NL+
                                "\nAlso check for:"+NL+
                                    "        spelling errors"+NL+
                                    "        field names are separated by ','"+NL+
                                    "        table names and aliases are correct"),
    new IntToStr(MVErrors.EXP_SQLBADFIELD,"Could not identify field  {0}"),

	// OrgChart
	new IntToStr(MVErrors.OC_NOTBOOL,"Match expression - {0} - does not return true/false"),
	new IntToStr(MVErrors.OC_UNKNOWNNODETYPE,"Unknown node type in Org Chart"),
	new IntToStr(MVErrors.OC_NOBREAKEXPR,"No break expression for node {0}"),
	new IntToStr(MVErrors.OC_PARSEERROR,"The expression - {0} - could not be parsed."+NL+"\nCheck for mis-matched brackets, strings without quotes,  or invalid operators"),
	new IntToStr(MVErrors.OC_RECCNTNOTNUM,"{0} is not a valid number"),
	new IntToStr(MVErrors.OC_NEEDGMCONFIG,"Please select a GoldMine system to read contacts from"),
	new IntToStr(MVErrors.OC_NEEDLICFILE,"Please select a valid license file"),
	new IntToStr(MVErrors.OC_NEEDCONTSELNOP,"Please select a contact selection method"),
	new IntToStr(MVErrors.OC_NONODEEXPR,"No node expression"),
	new IntToStr(MVErrors.OC_NONAMEEXPR,"No name expression"),
	new IntToStr(MVErrors.OC_NOLEAFEXPR,"No leaf name expression"),

	// ConnWizard
	new IntToStr(MVErrors.CONWIZ_NEEDCONTYPE,"Please select a connector type"),
	new IntToStr(MVErrors.CONWIZ_NEEDDATABASE,"Please select the database to be used"),
	new IntToStr(MVErrors.CONWIZ_EXCELVER,"Please select the Excel version of the data file"),
	new IntToStr(MVErrors.CONWIZ_DBASEVER,"Please select the dBase version of the data file"),
	new IntToStr(MVErrors.CONWIZ_NEEDSLXDATABASE,"Please select the correct SLX database in the server"),
	new IntToStr(MVErrors.CONWIZ_CSV_EXTFILENAME,"You have selected to change the file extension, but have not specified an extension, please correct this"), 
	new IntToStr(MVErrors.CONWIZ_CSV_MOVEFILE,"You have selected to move the file after it has been used, but not specified the folder to move it to, please correct this"),

	new IntToStr(MVErrors.CON_NOTFOUND, "The connector: {0}"+NL+"was not found in the connector library. Possible causes are:"+NL+"  1. connector name or path incorrect or misspelt"+NL+"  2. the connector has been deleted"+NL+"  3. the wrong IPConfigData is being used"+NL+"The profile will still open, but you will need to either:"+NL+"  1. Select another connector of the correct type, or"+NL+"  2. Create a new connector of the correct type using the Connector Manager (Tools - Connector Manager)"),

	// ConnEditor_GM
	new IntToStr(MVErrors.CONED_GM_NOTGMCONNECTOR,"The connector passed to this editor is NOT a GoldMine Connector!"),

	// ConnEditor_AP
	new IntToStr(MVErrors.CONED_AP_NOTACCPACCONNECTOR,"The connector passed to this editor is NOT an ACCPAC CRM Connector!"),

	// ConnEditor_SLX
	new IntToStr(MVErrors.CONED_SLX_NOTSLX6CONNECTOR,"The connector passed to this editor is NOT a SalesLogix Connector!"),
	new IntToStr(MVErrors.CONED_SLX_NOTSLSSDATACONNECTOR, "The connector passed to this editor is NOT a SalesLogix SData Connector"),
	new IntToStr(MVErrors.CONED_HS_NOTHUBSPOTCONNECTOR, "The connector passed to this editor is NOT a Hubspot Connector"),

	new IntToStr(MVErrors.CONED_AP_DATABASELIST,"There was an error when getting the list of Databases from SQL Server\n\n\nFurther Information : {0} "),
	new IntToStr(MVErrors.CONED_SLX_SLXDATABASELIST,"There was an error when getting the list of SalesLogix Database Aliases\n\n\nFurther Information : {0} "),
	new IntToStr(MVErrors.CONED_SLX_SQLDATABASELIST,"There was an error when getting the list of Databases from SQL Server\n\n\nFurther Information : {0} "),

	new IntToStr(MVErrors.CONED_XL_NOTEXCELCONNECTOR,"The connector passed to this editor is NOT an Excel Connector."),
	new IntToStr(MVErrors.CONED_ACT_NOTACT7CONNECTOR,"The connector passed to this editor is NOT an ACT! V7 or V8 Connector."),
	new IntToStr(MVErrors.CONED_ACT_NOTACT6CONNECTOR,"The connector passed to this editor is NOT an ACT! V6 Connector."),

	// ConnEditor_MSO
	new IntToStr(MVErrors.CONED_MSSQL_NOTMSSQLCONNECTOR,"The connector passed to this editor is NOT an Microsoft SQL Server Connector."),

	new IntToStr(MVErrors.CONED_NOTTEXT,"The connector passed to this editor is NOT a text connector."),
	new IntToStr(MVErrors.CONED_NOT_DSN,"The connector passed to this editor is NOT a System DSN connector."),
	new IntToStr(MVErrors.CONED_NOT_ACCESS,"The connector passed to this editor is NOT an Access connector."),
	new IntToStr(MVErrors.CONED_SLX_NOTSLX5CONNECTOR,"The connector passed to this editor is NOT a SalesLogix V5 Connector!"),
	new IntToStr(MVErrors.CONED_MSCRM_NOTMSCRMCONNECTOR,"The connector passed to this editor is NOT a Dynamics CRM connector!"),
	new IntToStr(MVErrors.CONED_INGRES_NOTINGRESCONNECTOR,"The connector passed to this editor is NOT an INgres database connector!"),

	new IntToStr(MVErrors.CLEAN_NOSELBY,"Please choose an option for selecting records to be cleaned"),
	new IntToStr(MVErrors.CLEAN_PARSEERROR,"The expression - {0} - could not be parsed."+NL+"\nCheck for mis-matched brackets, strings without quotes,  or invalid operators"),

	// Wizard
	new IntToStr(MVErrors.WIZ_INITERROR,"There was an error initialising GoldMine. \nIf your license set in Tools -> Options is valid for GoldMine, \ncheck that your GoldMine settings are correct."),

	//excWizardProcessing
	new IntToStr(MVErrors.WIZ_OPERATION_NOTALLOWED,"The license that you have set in your Tools | Options | Licenses does not allow this operation"),


	// Config
	new IntToStr(MVErrors.CONF_FILENOTFOUND,"The file for Config data has not been set.  Please go to Tools | Config File Location set the location of the file."),
	new IntToStr(MVErrors.CONF_NOTLOADED,"The Config data file has not been loaded.  Please go to Tools | Config File Location and create or set the location of the file."),
	
	new IntToStr(MVErrors.DBROW_STOPRUN,"Run stopped; reason: {0}"),
	new IntToStr(MVErrors.DBROW_NOMATCH,"No matches on table {0}"),
	new IntToStr(MVErrors.DBROW_MULTMATCH,"Multiple matches on table {0}"),
	new IntToStr(MVErrors.DBROW_DATAERR,"Data error ** {0} ** "),

	new IntToStr(MVErrors.SLX_NOCONNECTIONVALUES,"In order to connect to the SalesLogix Database, please enter the required information"),
	new IntToStr(MVErrors.SLX_SELECTATABLEFIRST,"Please select a table from the list before selecting the primary key field"),
	new IntToStr(MVErrors.SLX_NOSERVERNAME,"Please enter the SalesLogix server name, before selecting the database"),
	new IntToStr(MVErrors.SLX_GENIDSERROR,"There was an error when generating new IDs for the SalesLogix table: {0}"+NL+"If the following error message says \"Invalid column name MODIFYDATE\", you are probably using the Verson 7 OLEDB provider with a version 6.x database."+NL+"You will need to use a system with the V6 OLEDB provider to talk to a V6 SLX server."+NL+"\n  {1} "),
	new IntToStr(MVErrors.SLX_FAIL_RWPASSWORD,"Error when trying to obtain the RW password for SLX database."+NL+" Detailed error message: {0}"),
	new IntToStr(MVErrors.SLX_READALIASFAIL,"ADO error reading aliases for SLX database.\n\nCheck: \n  the SLX Server (OLEDB Service Loader) is started;\n  the SQL Server is started.\n\nADO Error message is: {0} "),
	new IntToStr(MVErrors.SLX_NOSELECTEDDEFOWNER,"Please select the default owner that you would like to use from the list"),
	new IntToStr(MVErrors.SLX_NOSELECTEDDEFUSER,"Please select the default user that you would like to use from the list"),
	new IntToStr(MVErrors.SLX_MUSTHAVEACCOUNTFIELD,"Tried to insert ACCOUNT with NULL or BLANK account field "),
	new IntToStr(MVErrors.SLX_MUSTHAVECHILDADRSTBL,"Need child address table"),
	new IntToStr(MVErrors.SLX_CONTMUSTHAVEPARENT,"Must have a parent ACCOUNT table when creating or updating CONTACT records"),
	new IntToStr(MVErrors.SLX_NOATTACHDIR,"No attachment directory path found in table BRANCHOPTIONS"),
	new IntToStr(MVErrors.SLX_NOSOURCEFILE,"No source file specified for Attachment table field: vf_NEWFILENAME"),
		
	// allocateSLXIDs
	new IntToStr(MVErrors.SLX_FAIL_READUSERIDS,"Error reading SalesLogix user IDs: {0}"),
	new IntToStr(MVErrors.SLX_NOOWNERNAME,"No owner name matches {0}"),
	new IntToStr(MVErrors.SLX_NOUSERNAME,"No user name matches {0}"),

	// allocateSLXContactIDs
	new IntToStr(MVErrors.SLX_NOADDRESSIDS,"No primary or shipping address ID for record with primary key {0}"),
	new IntToStr(MVErrors.SLX_NOPRIMADRSID,"No primary address ID for record with primary key {0}"),
	new IntToStr(MVErrors.SLX_NOSHIPADRSID,"No shipping address ID for record with primary key {0}"),
	new IntToStr(MVErrors.SLX_MULTIPLEADRSIDS,"Multiple Primary or Shipping Addresses for record with primary key {0}"),

	// allocateSLXSecondaryTablesRecIDs
	new IntToStr(MVErrors.SLX_NOPRIMARYACCADD,"There are no primary addresses for the ACCOUNT with the ACCOUNTID of {0}"),

	// SLAPI
	new IntToStr(MVErrors.SLX_SLAPI_LOGOFF,"SLAPI Error logging off SLX database"+NL+"SLX Error Code: {0}"+NL+"SLX Error Msg: {1}"),
	new IntToStr(MVErrors.SLX_SLAPI_LOGON,"SLAPI Error logging on to default SLX database"+NL+"SLX Error Code: {0}"+NL+"SLX Error Msg: {1}"),
	new IntToStr(MVErrors.SLX_SLAPI_LOGINTO,"SLAPI Error logging into SLX database"+NL+"SLX Error Code: {0}"+NL+"SLX Error Msg: {1}"),
	new IntToStr(MVErrors.SLX_SLAPI_EXECSQL,"SLAPI Error executing SQL"+NL+"SLX Error Code: {0}"+NL+"SLX Error Msg: {1}"),
	new IntToStr(MVErrors.SLX_SLAPI_SETLOGACNTID,"SLAPI Error setting global account ID"+NL+"SLX Error Code: {0}"+NL+"SLX Error Msg: {1}"),
	new IntToStr(MVErrors.SLX_SLAPI_QUERYSQL,"SLAPI Error in QuerySQL"+NL+"SLX Error Code: {0}"+NL+"SLX Error Msg: {1}"),
	new IntToStr(MVErrors.SLX_SLAPI_CREATEID,"SLAPI Error in Create ID for table {0}"+NL+"SLX Error Code: {1}"+NL+"SLX Error Msg: {2}"),
	new IntToStr(MVErrors.SLX_SLAPI_STARTTRANS,"SLAPI Error in start transaction"+NL+"SLX Error Code: {0}"+NL+"SLX Error Msg: {1}"),
	new IntToStr(MVErrors.SLX_SLAPI_COMMITTRANS,"SLAPI Error in commit transaction"+NL+"SLX Error Code: {0}"+NL+"SLX Error Msg: {1}"),
	new IntToStr(MVErrors.SLX_SLAPI_ROLLBACKTRANS,"SLAPI Error in rollback transaction"+NL+"SLX Error Code: {0}"+NL+"SLX Error Msg: {1}"),
	new IntToStr(MVErrors.SLX_SLAPI_LOGSENDFILE,"SLAPI Error in logSendFileAttachmentByID"+NL+"SLX Error Code: {0}"+NL+"SLX Error Msg: {1}"),
	new IntToStr(MVErrors.SLX_SLAPI_LOGUPDATEFILE,"SLAPI Error in logUpdateFileAttachmentByID"+NL+"SLX Error Code: {0}"+NL+"SLX Error Msg: {1}"),
	new IntToStr(MVErrors.SLX_SLAPI_LOGWHATSNEWSENDDOC,"SLAPI Error in logWhatsNewSendDoc"+NL+"SLX Error Code: {0}"+NL+"SLX Error Msg: {1}"),
	new IntToStr(MVErrors.SLX_SLAPI_DLL_LINK_ERROR,"Could not find SLGXAPI.DLL. Try copying it from the SalesLogix install directory to the Windows System32 directory."),

	// HeatPhysDB
	new IntToStr(MVErrors.DB_NOSERVERNAME,"Please enter the server name, before selecting the database"),
	new IntToStr(MVErrors.DB_NOCONNECTIONVALUES,"In order to connect to the Heat Database, please enter the required information"),

	new IntToStr(MVErrors.DB_NOTARGETCONNECTOR,"Please select a valid target connector to use"),
	new IntToStr(MVErrors.DB_NOSOURECCONNECTOR,"Please select a valid source connector to use"),
	new IntToStr(MVErrors.DB_SRCCON_SAME_TARG,"You cannot use the same connector for both Source and Target"+NL+"  You can use the same physical database as both source and target, "+NL+"  but must define separate connectors for each"),

	new IntToStr(MVErrors.DB_NO_LICCON,"Either the source or the target connector must be of a type that matches your license"),

	new IntToStr(MVErrors.DB_NOSELECTEDTARGTABLES,"Please select the tables that you want to import into"),
	new IntToStr(MVErrors.DB_NOSELECTEDDSRCTABLES,"You need to select a source table or enter an SQL statement"+NL+"  to define the source data for the profile"),

	new IntToStr(MVErrors.DB_SRCFLDLONGERTHANTARGET,"Field value longer than target field allows"+NL+"  Source field name: {0}   Field value = {1}"+NL+"  Target field name {2}    Length = {3}"+NL+"To truncate the fields during the operation check the box at "+NL+"the mapping stage in the Wizard."),

	new IntToStr(MVErrors.DB_NOTARGTABLES,"No tables have been selected in the target. Go back to the Profile Editor and select some tables to write to."),
	new IntToStr(MVErrors.DB_FAILREADINFORCHECTARGDIFFERENT,"No rows returned when trying to check target fields to see if they are different from the source fields."+NL+"This may mean there is corruption in the target database."+NL+"SQL used to query for fields was: {0}"),
	new IntToStr(MVErrors.DB_NO_PHYSTABLE, "Failed to create physical table {0}"+NL+"Contact support for assistance"),

	// SData Targ Feedrdr
	new IntToStr(MVErrors.SDATA_NOFEEDRDR,"SData: Error creating feed reader for query: {0}"),

	// Salesforce
	new IntToStr(MVErrors.SFDC_NO_TOKEN,"Error connecting to Salesforce - no token found in connector {0}"+NL+"Edit the connector and either obtain a token, or switch to user/password authentication."),
	new IntToStr(MVErrors.SFDC_INSERTFAIL,"Error when inserting into table: {0} in Salesforce."+NL+" Error message: {1}"),
	new IntToStr(MVErrors.SFDC_UPDATEFAIL,"Error when updating table: {0} in Salesforce."+NL+" Error message: {1}"),
	new IntToStr(MVErrors.SFDC_DELETEFAIL,"Error when deleting table: {0} in Salesforce."+NL+" Error message: {1}"),
	new IntToStr(MVErrors.SFDC_LOGINFAIL,"Authentication failure logging into Salesforce."+NL+" Please check credentials in your Salesforce connector."),

	// Hubspot
	new IntToStr(MVErrors.HS_INSERTFAIL,"Error when inserting into table: {0} in Hubspot."+NL+" Error message: {1}"),
	new IntToStr(MVErrors.HS_UPDATEFAIL,"Error when updating table: {0} in Hubspot."+NL+" Error message: {1}"),
	new IntToStr(MVErrors.HS_NOTOKEN,"No OAuth token when opening Hubspot. "),
	new IntToStr(MVErrors.HS_LISTNOTFOUND,"Could not find static list: {0}"),
	new IntToStr(MVErrors.HS_QUERYFAIL,"Error when querying contacts: search term: {0}"+NL+" Error message: {1}"),
	new IntToStr(MVErrors.HS_ERRROR,"Hubspot error: "+NL+"  Message: {0}"),



	new IntToStr(MVErrors.FLDFORM_FLDNOTDATETYPE,"You have mapped a value ::{0}:: that is not a DATE type to the target field {1}."+NL+"Please use the date functions to convert this to a real date type, or a string in the format yyyyMMdd HH:mm:ss."),

	new IntToStr(MVErrors.FLDFORM_FLDNOTNUMBERTYPE,"You have mapped a value ::{0}:: that is not a NUMBER type to the target field: {1}"),
	new IntToStr(MVErrors.FLDFORM_FLDNOTBOOLEAN,"You have mapped a value ::{0} that is not a BOOLEAN type to the target field {1}"),
	new IntToStr(MVErrors.FLDFORM_SQL_FORMAT_EX,"Error when formating field for SQL. "+NL+"  Source field type: {0}"+NL+"  Target field name: {1}  ADO type: {2}"+NL+"  Error Type:    {3}"+NL+"  Error message: {4}"),

	new IntToStr(MVErrors.DB_FAILREADINGROWCACHE,"getRowCache return empty row reading primary key: {0} on table {1}"+NL+" Contact technical support"),

		// Events
	new IntToStr(MVErrors.EVMC_NOSELECTEDHTYPE,"Please select the type you want for this Handler"),
	new IntToStr(MVErrors.EVMC_NOSELECTEDRECORD,"Please select the record you want to use in this Handler"),
	new IntToStr(MVErrors.EVMC_NOSELECTEDCONN,"Please select the connector that you want to use in this handler."),

	// MSCRM Broker
	new IntToStr(MVErrors.MSCRM_UPDATEFAIL,"Error when updating table: {0} in Dynamics CRM."+NL+" Error message: {1}"),
	new IntToStr(MVErrors.MSCRM_QUERYFAIL,"Error when querying table: {0} in Dynamics CRM."+NL+" Error message: {1}"),
	new IntToStr(MVErrors.MSCRM_INSERTFAIL,"Error when inserting into table: {0} in Dynamics CRM."+NL+" Error message: {1}"),
	new IntToStr(MVErrors.MSCRM_DELETEFAIL,"Error when deleting from table: {0} in Dynamics CRM."+NL+" Error message: {1}"),
	new IntToStr(MVErrors.MSCRM_OWNERFAIL,"Error when trying to assign ownership on Entity: {0}  to User: {1}"+NL+" Error message: {2}"),
	new IntToStr(MVErrors.MSCRM_NOUSER,"No user found for ID: {0}"),

	new IntToStr(MVErrors.MSCRM_LOGINFAIL,"Error when logging into Dynamics 365."+NL+"   Org: {0}  "+NL+"   User: {1} "+NL+"   URL: {2}  "+NL+"   Details: {3}"), 
	
	new IntToStr(MVErrors.MSCRM_LOGINFAIL_O365, "Error when logging into Dynamics 365."+NL+"   Org: {0}  "+NL+"   User: {1} "+NL+"   URL: {2}  "+NL+"   Details: {3}"),
	new IntToStr(MVErrors.MSCRM_LOGINFAIL_GETORG_O365, "Error when getting Dynamics 365 organizations."+NL+"   User: {0}  "+NL+"   URL: {1}  "+NL+"   Details: {2}"),
	new IntToStr(MVErrors.MSCRM_LOGINFAIL_GETORG_AD, "Error when getting Dynamics 365 organizations. User: {0}  URL: {1}  "+NL+"Error message: {2}"),

	new IntToStr(MVErrors.MSCRM_NOLOGINUSER,"Could not identify Login User: {0}"),
	new IntToStr(MVErrors.MSCRM_METADATAFAIL,"Error when retrieving metadata from Dynamics CRM. URL: {0}  User: {1}  Domain: {2}"+NL+"Error message: {3}"),
	new IntToStr(MVErrors.MSCRM_LOGIN_NOORG,"Error when logging into Dynamics CRM: Organization {0} was not found"),
	new IntToStr(MVErrors.MSCRM_LOGIN_EMPTYCRED,"Error when logging into Dynamics CRM: Empty user credentials"),
	new IntToStr(MVErrors.MSCRM_ANNOTATION_NOPARENT,"Annotation table MUST have a parent."),
	new IntToStr(MVErrors.MSCRM_PARSESQL_FAIL,"Failed to parse SQL --{0}-- when querying MSCRM."),
	new IntToStr(MVErrors.MSCRM_LIVETICKETEXP,"The Microsoft Dynamics CRM Live ticket has expired."),
	new IntToStr(MVErrors.MSCRM_NO_UPDATE,"Update of entity {0} is not supported."),
	new IntToStr(MVErrors.MSCRM_NO_DELETE,"Delete of entity {0} is not supported."),
	new IntToStr(MVErrors.MSCRM_RELNEXISTS,"Relationship on entity {0} already exists. Source ID: {1}  Target ID: {2}."),
	new IntToStr(MVErrors.MSCRM_NEED_SRC_TARG,"Entity {0}; the source ID and target ID must be supplied. Source ID: {1}  Target ID: {2}."),


	new IntToStr(MVErrors.MSCRM_NEED_PARTYLISTENTITY,"A lookup value was mapped to {0}.{1} but no target entity name was supplied and no default is available."),
	new IntToStr(MVErrors.MSCRM_LOOKUPNOGUID,"A lookup value was mapped to {0}.{1} but no GUID value was provided."),
	new IntToStr(MVErrors.MSCRM_WRITETOVIRTUAL,"Tried to write to virtual field {0}.{1}. You cannot map values to this field."),

	new IntToStr(MVErrors.MSCRM_INTERSECT_NULLFLD,"Insert on many-many table: {0} Field: {1}. Cannot write NULL values to ID fields."),
	new IntToStr(MVErrors.MSCRM_INTERSECT_NOUPDATE,"Cannot do update operation on many-many table: {0}."),
	new IntToStr(MVErrors.MSCRM_INTERSECT_NOTFOUND,"Could not find association: {0} on entity: {1}"),
	new IntToStr(MVErrors.MSCRM_INTERSECT_BADREF,"Bad value for creating/deleting association on entity: {0}  value: {1}"),

	new IntToStr(MVErrors.MSCRM_OPTIONSETFAIL,"Inserting new option set value on Option: {0} failed. Tried to insert value: {1}. "+NL+"Full error message: {2}"),
	new IntToStr(MVErrors.MSCRM_FIELDERR,"Error adding field to entity: {0} Field Value: {1}"+NL+"Full error message: {2}"),
	new IntToStr(MVErrors.MSCRM_UNRECOGNISEDFIELDTYPE,"Unrecognised MSCRM Attribute Type: {0}"),

	new IntToStr(MVErrors.MSCRM_ADDLISTMEMBER,"Error adding member to list: {0}"+NL+"Full error message: {1}"),
	new IntToStr(MVErrors.MSCRM_DELLISTMEMBER,"Error deleting member from list: {0}"+NL+"Full error message: {1}"),
	new IntToStr(MVErrors.MSCRM_EXECMULT_INSERTSTATUSCHANGE,"Cannot do Status change on insert when using ExecuteMultiple"),
	new IntToStr(MVErrors.MSCRM_EXECMULT_INSERTOWNERSHIP,"Cannot do ownership change on insert when using ExecuteMultiple"),

	// Accpac Broker
	new IntToStr(MVErrors.ACCPAC_NOSELECTEDDEFUSER,"Please select the default user that you would like to use from the list"),
	new IntToStr(MVErrors.ACCPAC_PERSMUSTHAVEPARENT,"When creating PERSON records, you must have the COMPANY selected as the parent table."),

	new IntToStr(MVErrors.ACCPAC_NOUSERNAME,"No user name found for the User ID: {0}"),
	new IntToStr(MVErrors.ACCPAC_NOUSERID,"No Sage CRM User ID found for the User Name: {0}"),
	new IntToStr(MVErrors.ACCPAC_NOTLOGGEDIN,"Error when logging into Web Services."+NL+"There was a session established with the Web Service, but the server has closed the session"+NL+"To fix this problem:"+NL+"    1. End the profile run"+NL+"    2. Go to Tools - Connector Manager and edit the connector being used to connect to Sage CRM Web Services"+NL+"    3. At the bottom, click the button that says 'Clear'"+NL+"    4. Save the connector, then EXIT and start again"),
	new IntToStr(MVErrors.ACCPAC_NO_TBLPREFIX,"No prefix defined in CUSTOM_TABLES for table {0}"),
	new IntToStr(MVErrors.ACCPAC_RANGE_FAIL,"No range record found in REP_RANGES for table {0} with id {1}"),

	new IntToStr(MVErrors.ACCPAC_WSLOGINFAIL,"Error when attempting to log into the CRM Web Service"+NL+"Error message:\t{0}"+NL+"URL:\t\t{1}"+NL+"Login:\t\t{2}"),
	new IntToStr(MVErrors.ACCPAC_WSLOGOFFFAIL,"Error when attempting to log off the CRM Web Service"+NL+"Error message:\t{0}"+NL+"URL:\t\t{1}"+NL+"SessionID:\t\t{2}"),
	new IntToStr(MVErrors.ACCPAC_READPREFIXFAIL,"Error when attempting to read table prefixes after web service login"+NL+"Error message:\t{0}"+NL+"URL:\t\t{1}"+NL+"Login:\t\t{2}"),
	new IntToStr(MVErrors.ACCPAC_NOCRMDIR,"The path to the Sage CRM library directory has not been defined in the connector"+NL+"Attempting to write to the library table with an attached file will fail"),
	new IntToStr(MVErrors.ACCPAC_FAIL_CRMDIRWRITE,"There was an error when writing to the Sage CRM Library directory"+NL+"  Source path: {0}"+NL+"  Target path: {1}"+NL+"  Error message: {2}"),
	new IntToStr(MVErrors.ACCPAC_TOOMANYUSERNAMES,"Reading the USERS table to get the name for the user id: {0} returned more than one result"),
	new IntToStr(MVErrors.ACCPAC_INSERTFAIL,"Insert into table: {0} failed - Web Service returned no primary key"),
	new IntToStr(MVErrors.ACCPAC_UPDATE_FAIL,"Update on table: {0} failed."),
	new IntToStr(MVErrors.ACCPAC_DELETE_FAIL,"Delete on table {0} failed for ID: {1}"),
	new IntToStr(MVErrors.ACCPAC_READTERRFAIL,"Error when attempting to read the territory IDs."),
	new IntToStr(MVErrors.ACCPAC_NO_COMPNAME,"No company name supplied when trying to create a new SageCRM Company record"),
	new IntToStr(MVErrors.ACCPAC_UNRECOGNISEDADOTYPE,("Unrecognied ADO type {0} when creating CRM record for Web Services.")),
	new IntToStr(MVErrors.ACCPAC_UNRECOGNISEDWSTYPE, ("Unrecognied Web Service data type {0} when reading schema for table.")),
	new IntToStr(MVErrors.ACCPAC_CRMDIRERROR, ("Error when finding CRM Library directory. Error was: {0}")),
	new IntToStr(MVErrors.ACCPAC_CRMDIRCREATEERROR, ("Error when trying to create CRM Library directory {0}. Error was: {1}")),
	new IntToStr(MVErrors.ACCPAC_MULTBIZEMAILS, ("Multiple business emails found for user id {0}")),
	new IntToStr(MVErrors.ACCPAC_CREATE_IP_STOREDPROC_FAIL, ("Error when trying to create the ip_CreateIdsSP stored procedure. Error was {0}")),
	new IntToStr(MVErrors.ACCPAC_WS_NOTABLEPREFIX, ("No prefix found for table {0}. Check that the table has been web service enabled in the CUSTOM_TABLES table")),
	new IntToStr(MVErrors.ACCPAC_FAIL_COMATTACHPATH, ("Error when finding Communication attach path: Source path {0}  User ID: {1}"+NL+"Exception: {2}")),
	new IntToStr(MVErrors.ACCPAC_FAIL_LIBATTACHPATH, ("Error when finding Library attach path: Source path {0}  User ID: {1}"+NL+"Exception: {2}")),
	new IntToStr(MVErrors.ACCPAC_NO_COMP_NAME_DOCPATH, ("No Company name or Last Name supplied when trying to attach document: {0}")),
	new IntToStr(MVErrors.ACCPAC_NOSOURCEPATH, ("Source path null or empty when trying to attach document")),

	new IntToStr(MVErrors.SAGECRM_EES_NO_MAS_OPTIONS, ("Sage EES MAS Options table has not settings. Check that EES Sync has been set up.")),
	new IntToStr(MVErrors.SAGECRM_EES_SYNCERR, ("Exception when triggering sync from CRM to MAS using EES."+NL+"Full details: {0}")),

	new IntToStr(MVErrors.ORA_SLX62TEMPRWPASSMISSING, ("You need to set up a Global Variable called slxRWPASS with the SLX Read write password to work with SLX62 Oracle.")),
	new IntToStr(MVErrors.QAS_LAYOUTNOTDEFINED,"Inaport could not find the QAS Layout INAPORT")
      };
      
      /// <summary>
      /// Convenience overload for codes whose template needs no arguments. It passes null, which
      /// getMsgStr turns into an empty argument array.
      /// </summary>
      public static string [] getErrMsg(int errNo)
      {
	// A template containing {0} or higher still formats here, but it fails and gets the "invalid
	// parameter set" suffix from getMsgStr instead of substituted values.
	return getErrMsg(errNo,null);
      }
      
      /// <summary>
      /// Fallback used when a code has no text. The code number is substituted for {0}. For
      /// example, code 99999 gives "Error number :\n   99999".
      /// </summary>
      private static string defaultErrMsg="Error number :\n   {0}";

      /// <summary>
      /// Returns the error text split into display lines. Splitting is on '\n' only and empty
      /// pieces are dropped, so a blank line inside a template never appears as an element.
      /// </summary>
      public static string [] getErrMsg(int errNo,
					object [] parms)
      {
	// NL is "\r\n", so each line produced from an NL break keeps a trailing '\r'. Templates that
	// mix "\n" with NL, such as "x"+NL+"\ny", produce an empty piece between the breaks, which is
	// removed, so the intended blank line disappears. "\n"+NL leaves a piece holding only "\r",
	// which is not empty and is kept. For the fallback, code 99999 yields two elements: "Error
	// number :" and "   99999".
	string []msg = getErrMsgStr(errNo,parms).Split(new char[]{'\n'},StringSplitOptions.RemoveEmptyEntries);
	// Line breaks inside the arguments split too. For UI_MVEX with the argument "a\nb", getErrMsg
	// returns two elements, "a" and "b".
	return msg;
      }

      /// <summary>
      /// Unsplit error text for a code. The result is never null: unknown codes get the default
      /// text, and formatting failures get the unformatted template plus a note.
      /// </summary>
      public static string getErrMsgStr(int errNo,
					object [] parms)
    {
      // Only errMsgs is searched, so a code that has help text but no error text, such as
      // UI_MATCH_FUZZY_NOSRCTARG, gets the default text here.
      return getMsgStr(errNo,parms,MVErrors.errMsgs);
    }
    
    /// <summary>
    /// Help text is looked up in helpMsgs, which covers far fewer codes than errMsgs. Codes without
    /// help text, including UI_CLOSEPHYSDB whose entry is null, fall back to the "Error number"
    /// text rather than an empty string.
    /// </summary>
    public static string getHelpMsgStr(int errNo,
			     object [] parms)
    {
	// The same parms go to the help template. When the two templates for a code use different
	// placeholder counts, such as UI_GETPHYSDB with two in errMsgs and none in helpMsgs, the
	// surplus arguments are ignored.
	return getMsgStr(errNo, parms, MVErrors.helpMsgs);
    }

      
    /// <summary>
    /// Shared lookup-and-format step for both tables. The order of steps is: normalise parms, look
    /// up the template, fall back if it is missing, then format. The fallback must replace parms
    /// before formatting, because the caller's arguments belong to the missing template, not to
    /// defaultErrMsg.
    /// </summary>
    private static string  getMsgStr(int errNo,
				     object [] parms,
				     IntToStr [] msgs)
      {

	// String.Format rejects a null argument array, so null is normalised here. After this, callers
	// that pass nothing get an empty array.
	if (parms == null)
	  {
	    // With an empty array, any template that references {0} throws FormatException below, and
	    // the catch handles it. Templates with no placeholders format unchanged.
	    parms = new object[]{};
	  }

	// It holds the template first and, after formatting, the text that is returned.
	string errMsg;
	
	// Which entry wins when two constants share a number depends on IntToStr.findStr. This method
	// only sees the string it returns.
	errMsg=IntToStr.findStr(errNo,msgs);

	// Null and empty are both treated as "no text". An entry deliberately given null, as
	// UI_CLOSEPHYSDB is in helpMsgs, behaves exactly like a missing code.
	if (String.IsNullOrEmpty(errMsg))
	  {
	    // defaultErrMsg breaks with "\n", not NL, so its two lines come back from getErrMsg
	    // without a trailing '\r'.
	    errMsg=defaultErrMsg;
	    // The caller's parms are discarded and replaced by the code itself, because defaultErrMsg
	    // has exactly one placeholder. Keeping the caller's array would break the format whenever
	    // it was empty.
	    parms=new object[]{errNo};
	  }

	
	// Formatting can fail when a template references more arguments than were supplied, or when a
	// template contains a literal '{' or '}' not meant as a placeholder. Extra arguments are
	// ignored by String.Format and do not fail.
	try
	  {
	    // Placeholders are replaced using each argument's ToString under the current culture. A
	    // null element inside parms formats as an empty string.
	    errMsg=String.Format(errMsg,parms);
	  }
	catch (System.FormatException)
	  {
	    // On failure the raw template is kept, placeholders included, and a note with the code is
	    // appended after NL. Because the note starts a new line, getErrMsg returns it as its own
	    // element, and the line before it keeps a trailing '\r'. Other exception types are not
	    // caught here.
	    errMsg+=NL+"***** Error message had invalid parameter set - message error number: "+errNo.ToString();
	  }
	

	// This is always a non-null string. It is either the formatted template, the default "Error
	// number" text, or the raw template followed by the invalid-parameter note.
	return errMsg;
      }
    }

}

/*
 * Runtime functions of the expression language. Each real... method takes its arguments from the
 * evaluator's stack through popArgs, which is given a minimum and a maximum count. It converts
 * them with the Func helpers and returns either a plain value or a ProcInst that the code running
 * the expression acts on. One method often serves several function names and branches on myName,
 * so the accepted argument counts and the result depend on the name used. State shared between
 * calls lives in static fields: the session and record variable lists, started processes, the last
 * parsed MIME message, the record number and the split counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using com.peltatec.inaport.config;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.accpac;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.saleslogix;
using com.peltatec.inaport.db.sdata;
using com.peltatec.inaport.db.sfdc;
using com.peltatec.inaport.mapper;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.exceptions;
using com.peltatec.utils;
using com.peltatec.utils.config;
using log4net;
using log4net.Appender;
using System.Windows.Forms;

namespace com.peltatec.inaport.parser
{
    public partial class Funcs
    {
        /// <summary>
        /// Scans from startPosn for a note header and returns the index of its first asterisk, or
        /// -1 when none follows. A header is three asterisks, a space, up to eight upper case
        /// letters or underscores, and a space. An optional bracketed part followed by a space may
        /// come next, then three closing asterisks. Trace for "x *** NOTE ***": the asterisk at
        /// index 2 is remembered, and three asterisks and a space lead to the title. NOTE counts
        /// four letters, the space before an asterisk goes to the closing state, and the third
        /// closing asterisk returns 2.
        /// </summary>
        private static int findNextHdr(StringBuilder notes, int startPosn)
        {
            int posn, state;
            int startFound = 0, spCount = 0, colCount = 0;

            // State numbers: 1 seeks an asterisk, 10 counts opening asterisks, 40 wants the space,
            // 50 reads the title, 60 skips to the closing bracket, 70 wants the space after it, 80
            // counts closing asterisks and 90 means found. The loop also stops at the end of the
            // text.
            state = 1;
            posn = startPosn;

            while (state != 90 && posn < notes.Length)
            {
                char ch = notes[posn];
                posn++;

                switch (state)
                {
                    case 1:     // look for start of section
                        if (ch == '*')
                        {
                            state = 10;
                            spCount = 1;
                            // posn has already moved past ch, so posn - 1 is the index of this
                            // asterisk.
                            startFound = posn - 1;
                        }
                        break;

                    case 10:    // asterisks
                        if (ch == '*')
                        {
                            spCount++;
                            if (spCount == 3)
                            {
                                state = 40;
                            }
                        }
                        else
                        {
                            // A character that breaks the pattern is consumed and not re-examined
                            // as a new opening asterisk, so in "**** X ***" the fourth asterisk
                            // does not restart the match.
                            state = 1;
                        }
                        break;

                    case 40:    // space prior to title
                        if (ch == 32)
                        {
                            state = 50;
                            colCount = 0;
                        }
                        else
                        {
                            state = 1;
                        }
                        break;

                    case 50:    // title upper case
                        if ((ch >= 'A' && ch <= 'Z') || ch == '_')
                        {
                            colCount++;
                            // A ninth title character drops the match, so titles are at most eight
                            // characters long.
                            if (colCount > 8)
                            {
                                state = 1;
                            }
                        } 
                        else if (ch == 32)
                        {
                            // Peeks at the character after the space without consuming it: a
                            // bracket leads to the bracket state, anything else to the closing
                            // asterisks. spCount is reset so the closing run counts from zero.
                            if (posn < notes.Length && notes[posn] == '(')
                            {
                                state = 60;             // open parenthesis
                            }
                            else
                            {
                                state = 80;
                            }
                            spCount = 0;
                        }
                        else
                        {
                            state = 1;
                        }
                        break;

                    case 60:    // close parenthesis
                        // Everything up to the closing bracket, asterisks included, is skipped in
                        // this state.
                        if (ch == ')')
                        {
                            state = 70;
                        }
                        break;

                    case 70:    // space prior to final asterisks
                        if (ch == 32)
                        {
                            state = 80;
                            colCount = 0;
                        }
                        else
                        {
                            state = 1;
                        }
                        break;

                    case 80:    // asterisks
                        if (ch == '*')
                        {
                            spCount++;
                            if (spCount == 3)
                            {
                                state = 90;
                            }
                        }
                        else
                        {
                            state = 1;
                        }
                        break;
                }
            }

            if (state == 90)
            {
                return startFound;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Stores the current record number that realRecno hands back as a number.
        /// </summary>
        public static void setRecNum(int no)
        {
            recNo = no;
        }

        /// <summary>
        /// glostr, glonum, glodate and globool: with one argument the value of the global
        /// variable (error 2570 if there is none), with two it sets the value, creating the
        /// variable if needed, and returns it. Dates given as text use GlobalVar.DATEFMT.
        /// </summary>
        private static object realGloVar(Stack stack, string myName)
        {
            // The variables live in the configuration's GloVars table, which realFlushGloVar
            // writes out through persistIPConfigData. A read returns the stored value through
            // MathEvaluator.norm.
            object[] a = popArgs(stack, myName, 1, 2);
            string name = Func.toStr(a[0]);
            ConfigHashtable gloVars = IPConfigData.getIPConfigData().getTables().getGloVars();
            GlobalVar gv = (GlobalVar)gloVars.get(name);
            if (a.Length == 1)
            {
                if (gv == null)
                {
                    throw new MVException(MVErrors.F_NOKEYINHASHTBLE, new object[] { name });
                }
                return MathEvaluator.norm(gv.getVal());
            }
            int type;
            object val;
            // Any name other than glonum, globool and glodate, glostr among them, stores the value
            // as text.
            switch (myName)
            {
                case "glonum": type = GlobalVar.DOUBLE; val = Func.toDouble(a[1]); break;
                case "globool": type = GlobalVar.BOOL; val = Func.toBool(a[1], myName); break;
                case "glodate":
                    type = GlobalVar.DATE;
                    if (a[1] is DateTime)
                    {
                        val = a[1];
                    }
                    else
                    {
                        DateTime d;
                        // Text must match GlobalVar.DATEFMT exactly, read with m_InvDateFmtInfo;
                        // any other layout gives F_GVAR_PARSEDATE with the text.
                        if (!DateTime.TryParseExact(Func.toStr(a[1]), GlobalVar.DATEFMT, m_InvDateFmtInfo, DateTimeStyles.None, out d))
                        {
                            throw new MVException(MVErrors.F_GVAR_PARSEDATE, new object[] { Func.toStr(a[1]) });
                        }
                        val = d;
                    }
                    break;
                default: type = GlobalVar.STRING; val = Func.toStr(a[1]); break;
            }
            if (gv == null)
            {
                gloVars.put(new GlobalVar(name, type, val));
            }
            else
            {
                // An existing variable takes the type of the function used to set it, so globool
                // on a number variable turns it into a boolean one.
                gv.setType(type);
                gv.setVal(val);
            }
            return val;
        }

        private static object realFlushGloVar(Stack stack, string myName)
        {
            popArgs(stack, myName, 0, 0);
            // Takes no arguments, persists the whole configuration data with the global variables
            // in it, and returns TRUE.
            IPConfigData.getIPConfigData().persistIPConfigData();
            return true;
        }

        /// <summary>
        /// ses... variables live for the run (startSession), rec... variables for the record
        /// (startRecord). With a value they are set, without it read (error 2570 if never set).
        /// sessum adds to a number variable that starts at 0.
        /// </summary>
        private static object realVar(Stack stack, string myName)
        {
            // sessum needs both the name and the amount; the other names accept one argument to
            // read or two to set.
            object[] a = popArgs(stack, myName, myName == "sessum" ? 2 : 1, 2);
            // Both lists are created on first use, so a read before any set finds an empty list
            // and raises the not-found error.
            if (sessVars == null)
            {
                sessVars = new SortedList();
            }
            if (recVars == null)
            {
                recVars = new SortedList();
            }
            // Names starting with "ses" use the run list and all others the record list.
            SortedList vars = myName.StartsWith("ses") ? sessVars : recVars;
            string name = Func.toStr(a[0]);
            if (myName == "sessum")
            {
                // A name never used counts as 0: sessum("tot", 5) then sessum("tot", 2.5) gives 5
                // and then 7.5.
                double total = (vars.ContainsKey(name) ? (double)vars[name] : 0.0) + Func.toDouble(a[1]);
                vars[name] = total;
                return total;
            }
            if (a.Length == 1)
            {
                if (!vars.ContainsKey(name))
                {
                    throw new MVException(MVErrors.F_NOKEYINHASHTBLE, new object[] { name });
                }
                return vars[name];
            }
            object val;
            // The part after the three letter prefix picks the conversion. num stores a double,
            // date a DateTime through Func.toDate and bool a boolean; any other suffix, str for
            // example, stores text.
            switch (myName.Substring(3))
            {
                case "num": val = Func.toDouble(a[1]); break;
                case "date": val = Func.toDate(a[1]); break;
                case "bool": val = Func.toBool(a[1], myName); break;
                default: val = Func.toStr(a[1]); break;
            }
            vars[name] = val;
            return val;
        }

        /// <summary>
        /// Counts up by one on each call in the run, starting at start (default 1).
        /// </summary>
        private static object realCounter(Stack stack, string myName)
        {
            object[] a = popArgs(stack, myName, 1, 2);
            if (sessVars == null)
            {
                sessVars = new SortedList();
            }
            // Counters share the session list with session variables and with the cache(,
            // dbSelectCache( and sdquery( entries, told apart by the key's prefix.
            string key = "counter(" + Func.toStr(a[0]);
            // Example: counter("inv", 100) gives 100 on the first call and 101, 102 after. The
            // start argument is only read while the key is absent.
            double next = sessVars.ContainsKey(key) ? (double)sessVars[key] + 1 : (a.Length > 1 ? Func.toDouble(a[1]) : 1.0);
            sessVars[key] = next;
            return next;
        }

        /// <summary>
        /// A value kept for the run under a key; NULL_VALUE if nothing was put there.
        /// </summary>
        private static object realCache(Stack stack, string myName)
        {
            object[] a = popArgs(stack, myName, 1, 2);
            if (sessVars == null)
            {
                sessVars = new SortedList();
            }
            string key = "cache(" + Func.toStr(a[0]);
            // A second argument stores the value before it is read back, so cache("k", v) both
            // sets and returns v.
            if (a.Length > 1)
            {
                sessVars[key] = a[1];
            }
            return sessVars.ContainsKey(key) ? sessVars[key] : "NULL_VALUE";
        }

        private static object realRecno(Stack stack, string myName)
        {
            popArgs(stack, myName, 0, 0);
            // Returned as a double, like the other numeric results here.
            return (double)recNo;
        }

        /// <summary>
        /// Round robin: the value after current in the list (the first after the last); a blank
        /// current gives the first. The list is the further arguments, or one comma separated
        /// argument.
        /// </summary>
        private static object realRrNext(Stack stack, string myName)
        {
            object[] a = popArgs(stack, myName, 2, int.MaxValue);
            string current = Func.toStr(a[0]);
            string[] list = new string[a.Length - 1];
            for (int n = 1; n < a.Length; n++)
            {
                list[n - 1] = Func.toStr(a[n]);
            }
            // With exactly one list argument it is split on commas; with two or more, the values
            // are taken as given and commas in them are kept.
            if (list.Length == 1)
            {
                list = list[0].Split(',');
            }
            // Blank text and the NULL_VALUE marker both mean there is no current value yet.
            if (current.Trim().Length == 0 || MathEvaluator.NULL_VALUE.Equals(current))
            {
                return list[0];
            }
            // The lookup is exact and case sensitive, and with duplicates the first counts.
            // Example: list a,b,c and current c gives index 2, (2 + 1) % 3 = 0, so a comes back.
            int pos = Array.IndexOf(list, current);
            if (pos < 0)
            {
                throw new MVException(MVErrors.F_RRMISSINGVAL, new object[] { current });
            }
            return list[(pos + 1) % list.Length];
        }

        private static object realTextMap(Stack stack, string myName)
        {
            object[] a = popArgs(stack, myName, 2, 2);
            int mapNo = Func.toInt(a[0]);
            // Map numbers 1 to 3 are accepted; any other gives F_BADMAPNO.
            if (mapNo < 1 || mapNo > 3)
            {
                throw new MVException(MVErrors.F_BADMAPNO);
            }
            string text = Func.toStr(a[1]);
            // The whole text is compared without regard to case and the first matching entry wins;
            // text with no entry comes back unchanged.
            foreach (MapTableEntry e in IPConfigData.getIPConfigData().getTables().getMap(mapNo))
            {
                if (text.Equals(e.lookFor, StringComparison.OrdinalIgnoreCase))
                {
                    return e.replaceWith;
                }
            }
            return text;
        }

        /// <summary>
        /// Splits a full name: the first NamePref pattern that matches at the start gives the
        /// prefix, the first NameSuff pattern at the end the suffix. "Last, First Middle" is
        /// read too. Of the words left the first is the first name and the last the last name,
        /// taking in front of it the particles (van, de ... and the NameMid patterns); those in
        /// between are the middle names. One word alone is the last name.
        /// </summary>
        private static object realNamePart(Stack stack, string myName)
        {
            string name = Func.toStr(popArgs(stack, myName, 1, 1)[0]).Trim();
            Tables t = IPConfigData.getIPConfigData().getTables();
            string pref = "", suff = "";
            // A prefix pattern counts only when it matches at position 0 with non-blank text. The
            // rest of the name has leading dots and spaces removed after the prefix is cut off.
            if (t.NamePref != null)
            {
                foreach (NameTableEntry e in t.NamePref)
                {
                    Match m = IPRegexCache.getIPRegex().getRegex(e.lookFor).Match(name);
                    if (m.Success && m.Index == 0 && m.Value.Trim().Length > 0)
                    {
                        pref = m.Value.Trim();
                        name = name.Substring(m.Length).TrimStart('.').Trim();  // patterns saved by an older configuration leave a title's dot
                        break;
                    }
                }
            }
            if (t.NameSuff != null)
            {
                foreach (NameTableEntry e in t.NameSuff)
                {
                    Match m = IPRegexCache.getIPRegex().getRegex(e.lookFor).Match(name);
                    // A suffix match must start after position 0, so a name that is only a suffix
                    // keeps it as the name. Spaces and commas around the suffix are dropped.
                    if (m.Success && m.Index > 0 && m.Value.Trim(' ', ',').Length > 0)
                    {
                        suff = m.Value.Trim(' ', ',');
                        name = name.Substring(0, m.Index).Trim();
                        break;
                    }
                }
            }
            int comma = name.IndexOf(',');
            // Only a comma after the first character swaps the parts: "Smith, John A" becomes
            // "John A Smith". A leading comma is left in place, and with several commas only the
            // first is used.
            if (comma > 0)
            {
                name = name.Substring(comma + 1).Trim() + " " + name.Substring(0, comma).Trim();
            }
            string[] words = name.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            string first = "", middle = "", last = "";
            // An empty name yields no words and leaves every part blank.
            if (words.Length == 1)
            {
                last = words[0];
            }
            else if (words.Length > 1)
            {
                int li = words.Length - 1;
                // Walks back from the last word while the word before it is a particle, but never
                // past index 1, so the first name stays. Example: "John Paul van Berg" with van a
                // particle gives li 2, so first is John, middle Paul and last van Berg.
                while (li > 1 && isLastNamePrefix(words[li - 1], t))
                {
                    li--;
                }
                first = words[0];
                middle = String.Join(" ", words, 1, li - 1);
                last = String.Join(" ", words, li, words.Length - li);
            }
            // Each of these functions parses the whole name again and returns one part; any name
            // not listed returns the last name.
            switch (myName)
            {
                case "prefix": return pref;
                case "suffix": return suff;
                case "midName": return middle;
                case "fname": return first;
                default: return last;
            }
        }

        private static bool isLastNamePrefix(string word, Tables t)
        {
            // The word is lower-cased and wrapped in spaces, so it matches only where it stands
            // whole between spaces in LASTNAMEPREFIXES, not as part of a longer entry.
            if (LASTNAMEPREFIXES.IndexOf(" " + word.ToLower() + " ", StringComparison.Ordinal) >= 0)
            {
                return true;
            }
            if (t.NameMid != null)
            {
                foreach (NameTableEntry e in t.NameMid)
                {
                    // A NameMid pattern counts only when its first match is as long as the word,
                    // which means it covers the whole word.
                    if (IPRegexCache.getIPRegex().getRegex(e.lookFor).Match(word).Length == word.Length)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Expression snippets are map entries of the tables: lookFor the name, replaceWith the
        /// expression, which is evaluated against the current record.
        /// </summary>
        private static object realSnip(Stack stack, string myName)
        {
            object key = popArgs(stack, myName, 1, 1)[0];
            ConfigVector snips = IPConfigData.getIPConfigData().getTables().ExprSnips;
            MapTableEntry found = null;
            // snipNo picks by position from 1, and an out-of-range number gives the same not-found
            // error as an unknown name. The other form searches by name without regard to case,
            // and the first entry wins.
            if (myName == "snipNo")
            {
                int n = Func.toInt(key);
                if (n >= 1 && n <= snips.Count)
                {
                    found = (MapTableEntry)snips.getElt(n - 1);
                }
            }
            else
            {
                foreach (MapTableEntry e in snips)
                {
                    if (e.lookFor.Equals(Func.toStr(key), StringComparison.OrdinalIgnoreCase))
                    {
                        found = e;
                        break;
                    }
                }
            }
            if (found == null)
            {
                throw new MVException(MVErrors.F_NOKEYINHASHTBLE, new object[] { Func.toStr(key) });
            }
            // The snippet text is parsed on each call and evaluated with evalTop, so it sees the
            // record being processed at that moment.
            return MathEvaluator.evalTop(Parser.getParser().parse(found.replaceWith));
        }

        /// <summary>
        /// The target user mapped to a source user given by id or full name: userMapId gives
        /// its id, userMapName its full name, userMap its login. "" when none is mapped.
        /// </summary>
        private static object realUserMap(Stack stack, string myName)
        {
            string src = Func.toStr(popArgs(stack, myName, 1, 1)[0]);
            UserMapVec maps = IPConfigData.getIPConfigData().getTables().getUserMapVec();
            // The source value is first tried as a user id and only when no map matches as a full
            // name.
            UserInfo targ = maps.findTargForId(src) ?? maps.findTargForName(src);
            if (targ == null)
            {
                return "";
            }
            return myName == "userMapId" ? targ.getId() : (myName == "userMapName" ? targ.getFullName() : targ.getLogin());
        }

        private static object realUserMapList(Stack stack, string myName)
        {
            object[] a = popArgs(stack, myName, 0, 1);
            StringBuilder sb = new StringBuilder();
            // Target logins in the order of the user map, separated by the optional argument or a
            // comma; an empty map gives "".
            foreach (UserMap um in IPConfigData.getIPConfigData().getTables().getUserMapVec())
            {
                if (sb.Length > 0)
                {
                    sb.Append(a.Length > 0 ? Func.toStr(a[0]) : ",");
                }
                sb.Append(um.getTarg().getLogin());
            }
            return sb.ToString();
        }

        private static object realExists(Stack stack, string myName)
        {
            // TRUE or FALSE as MathEvaluator.hasField decides for the named field.
            return MathEvaluator.hasField(Func.toStr(popArgs(stack, myName, 1, 1)[0]));
        }

        private static object realLog(Stack stack, string myName)
        {
            // log takes only the text; the other form takes a logger name, a level and the text.
            object[] a = popArgs(stack, myName, myName == "log" ? 1 : 3, myName == "log" ? 1 : 3);
            if (myName == "log")
            {
                // The text goes to the "InaPort" log4net logger at Info level and comes back
                // unchanged, so the call can wrap a value inside an expression.
                LogManager.GetLogger("InaPort").Info(Func.toStr(a[0]));
                return a[0];
            }
            ILog logger = LogManager.GetLogger(Func.toStr(a[0]));
            string text = Func.toStr(a[2]);
            // Level names are compared in lower case; anything other than debug, warn, error or
            // fatal logs at Info.
            switch (Func.toStr(a[1]).ToLower())
            {
                case "debug": logger.Debug(text); break;
                case "warn": logger.Warn(text); break;
                case "error": logger.Error(text); break;
                case "fatal": logger.Fatal(text); break;
                default: logger.Info(text); break;
            }
            return a[2];
        }

        private static object realSkipFld(Stack stack, string myName)
        {
            popArgs(stack, myName, 0, 0);
            // Takes no arguments and returns an instruction with PI_SKIPFLD and no arguments;
            // acting on it is left to the code that evaluated the expression.
            return new ProcInst(ProcInst.PI_SKIPFLD, new object[0]);
        }

        /// <summary>
        /// The engine processes the record again while this gives recSplit, and ends with
        /// recSplitEnd; the value is the number of the split, from 1.
        /// </summary>
        private static object realRecSplit(Stack stack, string myName)
        {
            int count = Func.toInt(popArgs(stack, myName, 1, 1)[0]);
            // Example with count 3: counters 1 and 2 give PI_RECSPLIT and 3 gives PI_RECSPLITEND,
            // each with the counter as value. The count travels as the instruction's argument.
            return new ProcInst(recSplitCounter < count ? ProcInst.PI_RECSPLIT : ProcInst.PI_RECSPLITEND,
                                new object[] { count }, (double)recSplitCounter);
        }

        /// <summary>
        /// One split record per GoldMine note: the value is note number recSplitCounter.
        /// </summary>
        private static object realRecSplitGMNote(Stack stack, string myName)
        {
            StringBuilder notes = new StringBuilder(Func.toStr(popArgs(stack, myName, 1, 1)[0]));
            // Looks one note ahead: when note recSplitCounter + 1 is empty this is the last split.
            string more = getNote(notes, recSplitCounter + 1);
            return new ProcInst(more.Length > 0 ? ProcInst.PI_RECSPLIT : ProcInst.PI_RECSPLITEND,
                                new object[0], getNote(notes, recSplitCounter));
        }

        private static object realSleep(Stack stack, string myName)
        {
            // The argument is in milliseconds, and the thread evaluating the expression is blocked
            // for that long.
            System.Threading.Thread.Sleep(Func.toInt(popArgs(stack, myName, 1, 1)[0]));
            return true;
        }

        private static object realExec(Stack stack, string myName)
        {
            object[] a = popArgs(stack, myName, 1, 3);
            string cmd = Func.toStr(a[0]);
            // The timeout in seconds is the third argument; when absent or negative,
            // WaitForExit(-1) waits without limit.
            int secs = a.Length > 2 ? Func.toInt(a[2]) : -1;
            System.Diagnostics.Process p;
            try
            {
                // With UseShellExecute off the first argument must name an executable, not a
                // document, and the optional second is the whole argument string.
                p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(cmd, a.Length > 1 ? Func.toStr(a[1]) : "") { UseShellExecute = false });
            }
            catch (Exception e)
            {
                // Start failures, such as a missing program, become F_PROCERROR with the command
                // and the system message.
                throw new MVException(MVErrors.F_PROCERROR, new object[] { cmd, e.Message });
            }
            // On timeout the process is left running and F_EXECNOTEXIT is raised with the command
            // and seconds; otherwise the exit code is the result.
            if (!p.WaitForExit(secs < 0 ? -1 : secs * 1000))
            {
                throw new MVException(MVErrors.F_EXECNOTEXIT, new object[] { cmd, secs });
            }
            return (double)p.ExitCode;
        }

        // processes started by execasync, by id, for waitfor and stop
        private static readonly Hashtable m_asyncProcs = new Hashtable();

        /// <summary>
        /// Starts a program like realExec but does not wait. The process is kept in m_asyncProcs
        /// under its id, which is returned as a number for waitfor and stop.
        /// </summary>
        private static object realExecAsync(Stack stack, string myName)
        {
            object[] a = popArgs(stack, myName, 1, 2);
            System.Diagnostics.Process p;
            try
            {
                p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Func.toStr(a[0]), a.Length > 1 ? Func.toStr(a[1]) : "") { UseShellExecute = false });
            }
            catch (Exception e)
            {
                throw new MVException(MVErrors.F_PROCERROR, new object[] { Func.toStr(a[0]), e.Message });
            }
            // The table is locked on every access, here and in the lookup and removal below.
            lock (m_asyncProcs)
            {
                m_asyncProcs[p.Id] = p;
            }
            return (double)p.Id;
        }

        /// <summary>
        /// The process of an id execasync returned, or null when it is no longer there.
        /// </summary>
        private static System.Diagnostics.Process getAsyncProc(object id)
        {
            // The id is turned into an int so it matches the keys realExecAsync stores. A process
            // missing from the table is looked up among running ones, so ids started elsewhere
            // work too; GetProcessById throws ArgumentException for an id not running, which gives
            // null.
            int pid = Func.toInt(id);
            lock (m_asyncProcs)
            {
                if (m_asyncProcs.ContainsKey(pid))
                {
                    return (System.Diagnostics.Process)m_asyncProcs[pid];
                }
            }
            try
            {
                return System.Diagnostics.Process.GetProcessById(pid);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// Waits for a process execasync started (error 2630 when it has not ended in time);
        /// returns its exit code.
        /// </summary>
        private static object realWaitFor(Stack stack, string myName)
        {
            object[] a = popArgs(stack, myName, 1, 2);
            int secs = a.Length > 1 ? Func.toInt(a[1]) : -1;
            System.Diagnostics.Process p = getAsyncProc(a[0]);
            if (p == null)
            {
                // A process that can no longer be found counts as finished with exit code 0.
                return 0.0;
            }
            if (!p.WaitForExit(secs < 0 ? -1 : secs * 1000))
            {
                throw new MVException(MVErrors.F_EXECNOTEXIT, new object[] { Func.toStr(a[0]), secs });
            }
            // The entry is removed only after the process has ended, so a waitfor that timed out
            // can be called again with the same id.
            lock (m_asyncProcs)
            {
                m_asyncProcs.Remove(p.Id);
            }
            return (double)p.ExitCode;
        }

        /// <summary>
        /// Ends a process execasync started; FALSE if it had already ended.
        /// </summary>
        private static object realStop(Stack stack, string myName)
        {
            object[] a = popArgs(stack, myName, 1, 1);
            System.Diagnostics.Process p = getAsyncProc(a[0]);
            // Kill ends the process without waiting for it; the function then returns TRUE.
            if (p == null || p.HasExited)
            {
                return false;
            }
            p.Kill();
            return true;
        }

        private static object realFileOp(Stack stack, string myName)
        {
            // deletefile takes one path; movefile and copyfile take a source and a destination.
            // copyfile overwrites an existing destination. File.Move throws when the destination
            // exists, and File.Delete does nothing for a missing file.
            object[] a = popArgs(stack, myName, myName == "deletefile" ? 1 : 2, myName == "deletefile" ? 1 : 2);
            switch (myName)
            {
                case "movefile": System.IO.File.Move(Func.toStr(a[0]), Func.toStr(a[1])); break;
                case "copyfile": System.IO.File.Copy(Func.toStr(a[0]), Func.toStr(a[1]), true); break;
                default: System.IO.File.Delete(Func.toStr(a[0])); break;
            }
            return true;
        }

        private static object realReadFile(Stack stack, string myName)
        {
            // The whole file is read as text, with File.ReadAllText detecting its encoding.
            return System.IO.File.ReadAllText(Func.toStr(popArgs(stack, myName, 1, 1)[0]));
        }

        private static object realFileExists(Stack stack, string myName)
        {
            return System.IO.File.Exists(Func.toStr(popArgs(stack, myName, 1, 1)[0]));
        }

        private static object realWriteFile(Stack stack, string myName)
        {
            object[] a = popArgs(stack, myName, 2, 3);
            // A true third argument appends to the file; otherwise it is created or replaced.
            if (a.Length > 2 && Func.toBool(a[2], myName))
            {
                System.IO.File.AppendAllText(Func.toStr(a[0]), Func.toStr(a[1]));
            }
            else
            {
                System.IO.File.WriteAllText(Func.toStr(a[0]), Func.toStr(a[1]));
            }
            return true;
        }

        private static object realWriteBinFile(Stack stack, string myName)
        {
            object[] a = popArgs(stack, myName, 2, 2);
            // The data may be a byte array or base64 text such as file2base64 produces; text that
            // is not base64 makes Convert throw FormatException.
            Utils.writeFile(Func.toStr(a[0]), a[1] is byte[] ? (byte[])a[1] : Convert.FromBase64String(Func.toStr(a[1])));
            return true;
        }

        private static object realFile2Base64(Stack stack, string myName)
        {
            return Convert.ToBase64String(System.IO.File.ReadAllBytes(Func.toStr(popArgs(stack, myName, 1, 1)[0])));
        }

        private static PhysDB getConPhysDB(object conName, string myName)
        {
            // The connector is found by name through GetConnector, which also gets the function
            // name.
            return GetConnector(Func.toStr(conName), myName).getPhysDB();
        }

        /// <summary>
        /// The p forms fill {0}, {1} ... of the SQL with the further arguments, single quotes
        /// doubled (error 2613 for a placeholder with no argument).
        /// </summary>
        private static string fillSql(string myName, object[] a, int first)
        {
            // The SQL is always the second argument. first is the index of the first value, 2 for
            // every caller here.
            string sql = Func.toStr(a[1]);
            if (!myName.EndsWith("p"))
            {
                return sql;
            }
            // Example: dbSelectp(con, "SELECT ID FROM T WHERE NAME = '{0}'", name) puts the
            // checked name into {0}. Literal braces must be written {{ and }} because
            // String.Format reads them. An unmatched brace, or {3} with two values, raises
            // FormatException, which becomes F_SQLPARAMINDEX.
            object[] vals = new object[a.Length - first];
            for (int n = first; n < a.Length; n++)
            {
                vals[n - first] = Utils.chkQuotes(Func.toStr(a[n]));
            }
            try
            {
                return String.Format(sql, vals);
            }
            catch (FormatException)
            {
                throw new MVException(MVErrors.F_SQLPARAMINDEX, new object[] { sql });
            }
        }

        /// <summary>
        /// dbLookup: the first column of the one row the SQL returns; error 2610 for no row and
        /// 2612 for several.
        /// </summary>
        private static object realDbLookup(Stack stack, string myName)
        {
            object[] a = popArgs(stack, myName, 2, 2);
            string sql = Func.toStr(a[1]);
            string[][] rows = getConPhysDB(a[0], myName).query(sql);
            // A null result and an empty one both count as no match.
            if (rows == null || rows.Length == 0)
            {
                throw new MVException(MVErrors.F_DBLOOKUP_NOMATCH, new object[] { sql });
            }
            if (rows.Length > 1)
            {
                throw new MVException(MVErrors.F_DBLOOKUP_MULTMATCH, new object[] { sql });
            }
            return MathEvaluator.norm(rows[0][0]);
        }

        /// <summary>
        /// dbSelect: the first column of the first row; with no row the default, or error 2610
        /// without one. dbSelectCache keeps each result for the run.
        /// </summary>
        private static object realDbSelect(Stack stack, string myName)
        {
            // dbSelectp takes any number of values for its SQL, so it has no default; dbSelect and
            // dbSelectCache take an optional default as third argument.
            object[] a = popArgs(stack, myName, 2, myName == "dbSelectp" ? int.MaxValue : 3);
            string sql = fillSql(myName, a, 2);
            // The cache key joins the connector name and the filled SQL, so the same text against
            // another connector is cached apart.
            string key = "dbSelectCache(" + Func.toStr(a[0]) + "(" + sql;
            // A cached result, a default included, is returned without querying again.
            if (myName == "dbSelectCache" && sessVars != null && sessVars.ContainsKey(key))
            {
                return sessVars[key];
            }
            string[][] rows = getConPhysDB(a[0], myName).query(sql);
            object result;
            if (rows != null && rows.Length > 0)
            {
                result = MathEvaluator.norm(rows[0][0]);
            }
            else if (a.Length > 2 && myName != "dbSelectp")
            {
                result = a[2];
            }
            else
            {
                throw new MVException(MVErrors.F_DBEXECSQL_NOMATCH, new object[] { sql });
            }
            if (myName == "dbSelectCache")
            {
                if (sessVars == null)
                {
                    sessVars = new SortedList();
                }
                sessVars[key] = result;
            }
            return result;
        }

        private static object realDbSelectAll(Stack stack, string myName)
        {
            object[] a = popArgs(stack, myName, 2, 3);
            // Only the first column of each row is joined, separated by the third argument or a
            // comma; no rows give an empty string.
            string[][] rows = getConPhysDB(a[0], myName).query(Func.toStr(a[1]));
            StringBuilder sb = new StringBuilder();
            for (int n = 0; rows != null && n < rows.Length; n++)
            {
                if (n > 0)
                {
                    sb.Append(a.Length > 2 ? Func.toStr(a[2]) : ",");
                }
                sb.Append(rows[n][0]);
            }
            return sb.ToString();
        }

        private static object realDbWrite(Stack stack, string myName)
        {
            // Non-p forms take exactly a connector and the SQL; p forms add values for fillSql.
            // Names starting with dbInsert insert, and all others update.
            object[] a = popArgs(stack, myName, 2, myName.EndsWith("p") ? int.MaxValue : 2);
            PhysDB db = getConPhysDB(a[0], myName);
            if (myName.StartsWith("dbInsert"))
            {
                db.insert(fillSql(myName, a, 2));
            }
            else
            {
                db.update(fillSql(myName, a, 2));
            }
            return true;
        }

        /// <summary>
        /// The parameters of dbexecsp are made by param(name, value); dbexecspres returns the
        /// procedure's return value.
        /// </summary>
        private static object realDbExecSp(Stack stack, string myName)
        {
            object[] a = popArgs(stack, myName, 2, int.MaxValue);
            List<DBEnums.DBParams> plist = new List<DBEnums.DBParams>();
            // Every argument after the procedure name must be a DBParams made by param(name,
            // value). Anything else gives F_BADARGTYPE before the connector is looked up.
            for (int n = 2; n < a.Length; n++)
            {
                if (!(a[n] is DBEnums.DBParams))
                {
                    throw new MVException(MVErrors.F_BADARGTYPE, new object[] { myName, "param(name, value)" });
                }
                plist.Add((DBEnums.DBParams)a[n]);
            }
            PhysDB db = getConPhysDB(a[0], myName);
            if (myName == "dbexecspres")
            {
                // dbexecspres returns execspWithRet's result as a double; dbexecsp returns TRUE.
                return (double)db.execspWithRet(Func.toStr(a[1]), plist);
            }
            db.execsp(Func.toStr(a[1]), plist);
            return true;
        }

        private static object realParam(Stack stack, string myName)
        {
            object[] a = popArgs(stack, myName, 2, 2);
            // The value is handed to DBParams as it came off the stack, without conversion.
            return new DBEnums.DBParams(Func.toStr(a[0]), a[1]);
        }

        /// <summary>
        /// The SalesLogix functions need a SalesLogix source or target (error 2600). The set...
        /// ones hand the value to the SalesLogix tables as a processing instruction; the
        /// slxGet...ID ones give the id of the row with that name (NULL_VALUE for none).
        /// </summary>
        private static object realSlx(Stack stack, string myName)
        {
            // Argument counts: slxGetContactID takes 2 or 3, slxGetPickId and slxGetPickText
            // exactly 2, and every other name exactly 1.
            int max = myName == "slxGetContactID" ? 3 : (myName.StartsWith("slxGetPick") ? 2 : 1);
            object[] a = popArgs(stack, myName, Math.Min(max, 2), max);
            // The connector is fetched before any branch, so even the set... instructions fail
            // without a SalesLogix connector.
            ConnectorSLXBase con = getSLXConnector(myName);
            string arg = Func.toStr(a[0]);
            switch (myName)
            {
                case "slxExecSQL":
                    // The text is run through update on the connector's PhysDB and the result is
                    // TRUE.
                    con.getPhysDB().update(arg);
                    return true;
                case "setGlobId": return new ProcInst(ProcInst.PI_SLXGLOBID, new object[] { arg }, arg);
                case "slxSetOwner": return new ProcInst(ProcInst.PI_SLXSETOWNER, new object[] { arg }, arg);
                case "slxSetAcntMgr": return new ProcInst(ProcInst.PI_SLXSETUSER, new object[] { arg }, arg);
                case "slxGetTableId":
                    {
                        // buildIdList is asked for one id of the named table, and that first id is
                        // returned.
                        ArrayList ids = new ArrayList();
                        ((ISLXPhysDB)con.getPhysDB()).buildIdList(ids, arg, 1);
                        return ids[0];
                    }
                case "slxGetPickId":
                    return MathEvaluator.norm(((ISLXPhysDB)con.getPhysDB()).getPickListManager().getPickId(arg, Func.toStr(a[1])));
                case "slxGetPickText":
                    return MathEvaluator.norm(((ISLXPhysDB)con.getPhysDB()).getPickListManager().getPickText(arg, Func.toStr(a[1])));
                // These lookups pass every argument, in order, as the values of the ? markers.
                // slxGetContactID(acct, "Smith", "Ann") fills ACCOUNTID, LASTNAME and FIRSTNAME;
                // with two arguments the FIRSTNAME condition is left out.
                case "slxGetLeadSourceID": return slxLookup(con, "SELECT LEADSOURCEID FROM LEADSOURCE WHERE DESCRIPTION = ?", a);
                case "slxGetCompetitorID": return slxLookup(con, "SELECT COMPETITORID FROM COMPETITOR WHERE COMPETITORNAME = ?", a);
                case "slxGetProductID": return slxLookup(con, "SELECT PRODUCTID FROM PRODUCT WHERE NAME = ?", a);
                case "slxGetContactID":
                    return slxLookup(con, "SELECT CONTACTID FROM CONTACT WHERE ACCOUNTID = ? AND LASTNAME = ?" + (a.Length > 2 ? " AND FIRSTNAME = ?" : ""), a);
                case "slxGetOwner": return SLUserInfo.findSecCode(arg, con.getPhysDB().getUserInfo());
                case "slxGetAcntMgr": return SLUserInfo.findUserId(arg, con.getPhysDB().getUserInfo());
                case "slxUserMapOwner":
                case "slxUserMapAcnt":
                    {
                        UserMapVec maps = IPConfigData.getIPConfigData().getTables().getUserMapVec();
                        UserInfo targ = maps.findTargForId(arg) ?? maps.findTargForName(arg);
                        // The mapped user is found by id, then by full name. The owner form takes
                        // its sec code id, casting the target to SLUserInfo, and the account form
                        // its user id. Without one the connector's default is used, and without
                        // that error 2622 or 2624.
                        string id = targ == null ? null : (myName == "slxUserMapOwner" ? ((SLUserInfo)targ).getSecCodeId() : targ.getId());
                        if (String.IsNullOrEmpty(id))
                        {
                            id = myName == "slxUserMapOwner" ? con.getDefSLXOwnerId() : con.getDefSLXUserId();
                        }
                        if (String.IsNullOrEmpty(id))
                        {
                            throw new MVException(myName == "slxUserMapOwner" ? 2622 : 2624, new object[] { arg });
                        }
                        return id;
                    }
                default:
                    throw new MVException(MVErrors.NOTIMPLEMENTED, new object[] { myName });
            }
        }

        /// <summary>
        /// First column of the first row the SQL finds with the values as its parameters,
        /// NULL_VALUE for none.
        /// </summary>
        private static object slxLookup(ConnectorSLXBase con, string sql, object[] vals)
        {
            PhysDB db = con.getPhysDB();
            DbCommand cmd = db.getDataCon().CreateCommand();
            cmd.CommandText = sql;
            // Each value becomes an unnamed parameter, converted to text, in the order given, so
            // the markers in sql must match the values in number and order.
            foreach (object v in vals)
            {
                DbParameter p = cmd.CreateParameter();
                p.Value = Func.toStr(v);
                cmd.Parameters.Add(p);
            }
            ArrayList rows = db.queryALCmd(cmd);
            // The first cell comes back as raw text, not passed through MathEvaluator.norm.
            return rows.Count == 0 ? "NULL_VALUE" : ((string[])rows[0])[0];
        }

        private static object realSagePI(Stack stack, string myName)
        {
            // setACCPACPrimeContact takes no argument and the other names exactly one.
            object[] a = popArgs(stack, myName, myName == "setACCPACPrimeContact" ? 0 : 1, 1);
            string arg = a.Length > 0 ? Func.toStr(a[0]) : "";
            switch (myName)
            {
                case "setACCPACPrimeContact": return new ProcInst(ProcInst.PI_ACPSETPRIMARYCONTACT, new object[0]);
                case "setCRMUserById": return new ProcInst(ProcInst.PI_ACPSETUSERID, new object[] { arg }, arg);
                case "setCRMTerritory": return new ProcInst(ProcInst.PI_CRMSETTERRITORY, new object[] { arg }, arg);
                default:
                    {
                        // the name is looked up among the target's users; the instruction carries the user's id
                        if (!(targConnector is ConnectorAccPacSQL))
                            throw new MVException(MVErrors.F_NOCONNECTOR, "Sage CRM", myName);
                        string id = UserInfo.findUserId(arg, targConnector.getPhysDB().getUserInfo());
                        if (id == null)
                            throw new MVException(MVErrors.ACCPAC_NOUSERID, arg);
                        return new ProcInst(ProcInst.PI_ACPSETUSER, new object[] { arg }, id);
                    }
            }
        }

        private static object realMsPI(Stack stack, string myName)
        {
            // msPrimContact takes no argument and the owner form exactly one. getMSCRMConnector is
            // called only for its check, so without that connector its own error comes.
            object[] a = popArgs(stack, myName, myName == "msPrimContact" ? 0 : 1, 1);
            getMSCRMConnector(myName);
            if (myName == "msPrimContact")
            {
                return new ProcInst(ProcInst.PI_MSSETPRIMCONTACT, new object[0]);
            }
            return new ProcInst(ProcInst.PI_MSSETOWNER, new object[] { Func.toStr(a[0]) }, Func.toStr(a[0]));
        }

        private static object realActSetOwner(Stack stack, string myName)
        {
            string user = Func.toStr(popArgs(stack, myName, 1, 1)[0]);
            // The user text is both the instruction's argument and the function's value.
            return new ProcInst(ProcInst.PI_ACTSETRECMGR, new object[] { user }, user);
        }

        /// <summary>
        /// The id of a user of the CRM connector, found by id, full name or login among the
        /// connector's users; NULL_VALUE if none.
        /// </summary>
        private static object realCrmUserId(Stack stack, string myName)
        {
            string name = Func.toStr(popArgs(stack, myName, 1, 1)[0]);
            ConnectorBase con;
            // msGetUserID searches the MS CRM connector, sfGetUserId the Salesforce one, and any
            // other name the connector getHSConnector returns.
            switch (myName)
            {
                case "msGetUserID": con = getMSCRMConnector(myName); break;
                case "sfGetUserId": con = getSFDCConnector(myName); break;
                default: con = getHSConnector(myName); break;
            }
            return MathEvaluator.norm(UserInfo.findUserId(name, con.getPhysDB().getUserInfo()));
        }

        private static object realGmPI(Stack stack, string myName)
        {
            // repNote takes no argument and the others one to five: a name, a user, then the
            // extras of each form.
            object[] a = popArgs(stack, myName, myName == "repNote" ? 0 : 1, 5);
            string arg = a.Length > 0 ? Func.toStr(a[0]) : "";
            string uid = a.Length > 1 ? Func.toStr(a[1]) : "";
            switch (myName)
            {
                // The second argument of noteHdr is a date and defaults to the current time.
                case "noteHdr": return new ProcInst(ProcInst.PI_NOTESHDR, new object[] { arg, a.Length > 1 ? Func.toDate(a[1]) : DateTime.Now });
                case "repNote": return new ProcInst(ProcInst.PI_REPNOTE, new object[0]);
                case "addToGrp":
                    // The third argument is read as a boolean only when given, false otherwise;
                    // the fourth and fifth default to "".
                    return new ProcInst(ProcInst.PI_ADDTOGRP, new object[] { arg, uid, a.Length > 2 && Func.toBool(a[2], myName),
                        a.Length > 3 ? Func.toStr(a[3]) : "", a.Length > 4 ? Func.toStr(a[4]) : "" });
                case "makeGrp":
                    return new ProcInst(ProcInst.PI_MAKEGRP, new object[] { arg, uid, a.Length > 2 && Func.toBool(a[2], myName), a.Length > 3 ? Func.toStr(a[3]) : "" });
                case "clearGrp": return new ProcInst(ProcInst.PI_CLEARGRP, new object[] { arg, uid });
                case "removeGrp": return new ProcInst(ProcInst.PI_REMOVEGRP, new object[] { arg, uid });
                case "removeFromGrp": return new ProcInst(ProcInst.PI_REMOVEFRMGRP, new object[] { arg, uid });
                case "attachAP": return new ProcInst(ProcInst.PI_ATTACHAP, new object[] { arg, uid });
                default: throw new MVException(MVErrors.F_ADDLINKDOCCUNTION);	// addlinkeddoc is retired
            }
        }

        /// <summary>
        /// gmdate gives a date as GoldMine keeps it in its tables (yyyyMMdd), gmduration minutes
        /// as the HH:mm:ss of GoldMine history.
        /// </summary>
        private static object realGm(Stack stack, string myName)
        {
            object v = popArgs(stack, myName, 1, 1)[0];
            if (myName == "gmdate")
            {
                // Formatted with m_InvDateFmtInfo, so the culture of the machine does not change
                // the digits.
                return Func.toDate(v).ToString("yyyyMMdd", m_InvDateFmtInfo);
            }
            // Hours are counted in full rather than taken from the hour field, so days do not
            // wrap: 90 minutes gives 01:30:00 and 1500 minutes gives 25:00:00.
            TimeSpan ts = TimeSpan.FromMinutes(Func.toDouble(v));
            return ((int)ts.TotalHours).ToString("00") + ts.ToString("\\:mm\\:ss");
        }

        private static object realFmap(Stack stack, string myName)
        {
            // Three arguments: the map file, the map name and the text; fmapReplace takes an
            // optional fourth boolean.
            object[] a = popArgs(stack, myName, 3, myName == "fmapReplace" ? 4 : 3);
            string file = Func.toStr(a[0]), mapName = Func.toStr(a[1]);
            // A file or map name that MapManager cannot find gives F_MAPNOTFOUND with both names.
            MapBase map = MapManager.GetMapManager().GetMap(file, mapName);
            if (map == null)
            {
                throw new MVException(MVErrors.F_MAPNOTFOUND, new object[] { file, mapName });
            }
            switch (myName)
            {
                // fmapXact uses Find, fmapRegex uses Match, and any other name, fmapReplace among
                // them, uses Replace.
                case "fmapXact": return map.Find(Func.toStr(a[2]));
                case "fmapRegex": return map.Match(Func.toStr(a[2]));
                default: return map.Replace(Func.toStr(a[2]), a.Length > 3 && Func.toBool(a[3], myName));
            }
        }

        /// <summary>
        /// Holds the message parsed by the last mime_parse; the mime_ part functions read from it
        /// until the next parse, across records too.
        /// </summary>
        private static MimeEmail m_mimeEmail;

        private static object realMimeParse(Stack stack, string myName)
        {
            // Each call replaces the previous message and returns TRUE.
            m_mimeEmail = new MimeEmail(Func.toStr(popArgs(stack, myName, 1, 1)[0]), false);
            return true;
        }

        private static object realMimePart(Stack stack, string myName)
        {
            popArgs(stack, myName, 0, 0);
            // Calling a part function before any mime_parse gives F_BADARGVAL.
            if (m_mimeEmail == null)
            {
                throw new MVException(MVErrors.F_BADARGVAL, new object[] { myName, "mime_parse() first" });
            }
            switch (myName)
            {
                case "mime_files": return m_mimeEmail.getFilePathsAsStr();
                case "mime_hdr": return m_mimeEmail.getMsgHeader();
                case "mime_body": return m_mimeEmail.getMsgBody();
                case "mime_subject": return m_mimeEmail.getSubject();
                case "mime_to": return m_mimeEmail.getTo();
                case "mime_from": return m_mimeEmail.getFrom();
                case "mime_cc": return m_mimeEmail.getCC();
                case "mime_bcc": return m_mimeEmail.getBCC();
                // Any other name returns whether the body is HTML.
                default: return m_mimeEmail.msgBodyIsHtml();
            }
        }

        private static object realSendEmail(Stack stack, string myName)
        {
            object[] a = popArgs(stack, myName, 4, 6);
            // The optional sixth argument is a semicolon separated list of attachment paths; empty
            // entries are dropped.
            string[] attachments = a.Length > 5 ? Func.toStr(a[5]).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
            // The optional fifth argument, "" when absent, is passed to sendMsg third, between the
            // first two arguments and the third and fourth.
            IPConfigData.getIPConfigData().getEmailConfig().sendMsg(Func.toStr(a[0]), Func.toStr(a[1]), a.Length > 4 ? Func.toStr(a[4]) : "",
                Func.toStr(a[2]), Func.toStr(a[3]), attachments);
            return true;
        }

        /// <summary>
        /// Not written: ConnectorMSCRM has no PhysDB (its web services are not part of this
        /// source), and calcol and createon have no known meaning; see the notes
        /// h3-expressions.md and h19-parser-followups.md. The connector is looked up first, so
        /// without it the connector's own error comes.
        /// </summary>
        private static object realNotYet(Stack stack, string myName)
        {
            throw new MVException(MVErrors.NOTIMPLEMENTED, new object[] { myName });
        }

        private static object realMsLookup(Stack stack, string myName)
        {
            // The connector is fetched first, so without it that error comes instead of
            // NOTIMPLEMENTED.
            getMSCRMConnector(myName);
            return realNotYet(stack, myName);
        }

        /// <summary>
        /// The Salesforce object whose key prefix starts the id, NULL_VALUE for none.
        /// </summary>
        private static object realSf(Stack stack, string myName)
        {
            string id = Func.toStr(popArgs(stack, myName, 1, 1)[0]);
            // The Salesforce connector's PhysDB is cast to SfdcPhysDb to reach getEntityForId.
            return MathEvaluator.norm(((SfdcPhysDb)getSFDCConnector(myName).getPhysDB()).getEntityForId(id));
        }

        /// <summary>
        /// SData through an SData connector (error 2602 for another): sdquery gives the field of
        /// the first resource the where clause finds (NULL_VALUE for none), sdquerycache keeps
        /// each answer for the run, sdInsert returns the new key, sdUpdate writes the resource of
        /// the key. The fields and values follow in pairs.
        /// </summary>
        private static object realSData(Stack stack, string myName)
        {
            // sdquery and sdquerycache take exactly four arguments: connector, entity, where
            // clause and field. sdInsert and sdUpdate take at least three, sdUpdate having the key
            // third.
            object[] a = popArgs(stack, myName, myName.StartsWith("sdquery") ? 4 : 3, myName.StartsWith("sdquery") ? 4 : int.MaxValue);
            // A connector whose PhysDB is not PhysDB_SData gives F_NOCONNECTOR with its name.
            PhysDB_SData db = getConPhysDB(a[0], myName) as PhysDB_SData;
            if (db == null)
            {
                throw new MVException(MVErrors.F_NOCONNECTOR, new object[] { Func.toStr(a[0]), myName });
            }
            string entity = Func.toStr(a[1]);
            if (myName.StartsWith("sdquery"))
            {
                // The cache key joins connector, entity, where clause and field.
                string key = "sdquery(" + Func.toStr(a[0]) + "(" + entity + "(" + Func.toStr(a[2]) + "(" + Func.toStr(a[3]);
                if (myName == "sdquerycache" && sessVars != null && sessVars.ContainsKey(key))
                {
                    return sessVars[key];
                }
                ArrayList rows = db.queryUrl(entity, new string[] { Func.toStr(a[3]) }, Func.toStr(a[2]), 1);
                object result = rows == null || rows.Count == 0 ? "NULL_VALUE" : ((string[])rows[0])[0];
                if (myName == "sdquerycache")
                {
                    if (sessVars == null)
                    {
                        sessVars = new SortedList();
                    }
                    sessVars[key] = result;
                }
                return result;
            }
            // Field and value pairs start after the entity for sdInsert and after the key for
            // sdUpdate. sdInsert(con, "accounts", "Name", "X", "Type", "Y") gives fields Name,
            // Type and values X, Y. An unpaired last argument is left out by the integer division.
            int first = myName == "sdInsert" ? 2 : 3;
            string[] fields = new string[(a.Length - first) / 2];
            string[] vals = new string[fields.Length];
            for (int n = 0; n < fields.Length; n++)
            {
                fields[n] = Func.toStr(a[first + 2 * n]);
                vals[n] = Func.toStr(a[first + 2 * n + 1]);
            }
            if (myName == "sdInsert")
            {
                return db.sdInsert(entity, fields, vals);
            }
            db.sdUpdate(entity, Func.toStr(a[2]), fields, vals);
            return true;
        }

        /// <summary>
        /// Id of a Sage CRM territory through the target or else the source connector when it
        /// is Sage CRM (error 2602 otherwise); NULL_VALUE for an unknown territory.
        /// </summary>
        private static object realSageLookup(Stack stack, string myName)
        {
            string territory = Func.toStr(popArgs(stack, myName, 1, 1)[0]);
            // The target is tried first, so when both are Sage CRM the target answers; null
            // connectors are skipped.
            foreach (ConnectorBase con in new ConnectorBase[] { targConnector, sourceConnector })
            {
                if (con != null && con.getPhysDB() is SageCRMPhysDB_Base)
                {
                    return MathEvaluator.norm(((SageCRMPhysDB_Base)con.getPhysDB()).getTerritoryId(territory));
                }
            }
            throw new MVException(MVErrors.F_NOCONNECTOR, new object[] { "Sage CRM", myName });
        }

        private static object realGmOut(Stack stack, string myName)
        {
            // Ends in NOTIMPLEMENTED through realNotYet, without fetching any connector first.
            return realNotYet(stack, myName);
        }

        /// <summary>
        /// The state the run left in a table node of the profile, named by its alias (or table
        /// name); error 2626 for an unknown one. pk and parentpk give the key values written or
        /// matched last (NULL_VALUE before), matchResult the name of the match result.
        /// </summary>
        private static object realRunState(Stack stack, string myName)
        {
            string alias = Func.toStr(popArgs(stack, myName, 1, 1)[0]);
            // The node is searched from the root of the profile held in m_runProfile on each call.
            IPTableNode node = findNode(m_runProfile.getProfileData().getRootNode(), alias);
            if (node == null)
            {
                throw new MVException(MVErrors.F_PKBADALIAS, new object[] { alias });
            }
            switch (myName)
            {
                // The key's match value is returned when one is set.
                case "pk": return node.CurrentPK == null ? "NULL_VALUE" : node.CurrentPK.getMatchVal();
                case "parentpk": return node.ParentPK == null ? "NULL_VALUE" : node.ParentPK.getMatchVal();
                case "isNoMatch": return node.MatchResult == DBEnums.MatchResult.NoMatch;
                case "isSingleMatch": return node.MatchResult == DBEnums.MatchResult.SingleMatch;
                case "isMultipleMatch": return node.MatchResult == DBEnums.MatchResult.MultipleMatch;
                case "wasInserted": return node.TableOpResult == DBEnums.TableOpResult.Inserted;
                case "wasUpdated": return node.TableOpResult == DBEnums.TableOpResult.Updated;
                case "wasDeleted": return node.TableOpResult == DBEnums.TableOpResult.Deleted;
                case "wasNotModified": return node.TableOpResult == DBEnums.TableOpResult.NotModified;
                case "wasDataError": return node.TableOpResult == DBEnums.TableOpResult.DataError;
                // Any other name, matchResult among them, returns the name of the MatchResult
                // value.
                default: return node.MatchResult.ToString();
            }
        }

        private static IPTableNode findNode(IPTableNode node, string alias)
        {
            // Depth first, a node before its children, comparing alias or table name without
            // regard to case. The first hit wins, so a node with the same alias deeper or later in
            // the tree is never reached.
            if (alias.Equals(node.TableAlias, StringComparison.OrdinalIgnoreCase)
                || alias.Equals(node.getTableName(), StringComparison.OrdinalIgnoreCase))
            {
                return node;
            }
            IEnumerator kids = node.getKids();
            while (kids.MoveNext())
            {
                IPTableNode found = findNode((IPTableNode)kids.Current, alias);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}

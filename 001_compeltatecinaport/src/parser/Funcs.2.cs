using System.Text;
using InaportCore;
using log4net.Appender;
using nsoftware.IPWorks;
using IP_SFDC;
using System.Windows.Forms;
using com.peltatec.inaport.wsvrs;
using com.peltatec.inaport.utils;
using com.act.inaport.syslog;
using com.peltatec.inaport.SSHandling;

namespace com.peltatec.inaport.parser
{
    public partial class Funcs
    {
        /// <summary>
        /// Returns the index of the first asterisk of the next header at or after startPosn, or -1
        /// if none completes before the end. For example, "ab*** NOTE ***" returns 2.
        /// </summary>
        private static int findNextHdr(StringBuilder notes, int startPosn)
        {
            int posn, state;
            int startFound = 0, spCount = 0, colCount = 0;

            state = 1;
            posn = startPosn;

            // State 90 means a full header was matched, so the loop stops there.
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
                            // A failing character is consumed, not re-examined from state 1. So
                            // "**** NOTE ***" never matches, because the fourth asterisk breaks
                            // state 40.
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
                        // The title may be empty, since a space straight after "*** " is accepted
                        // with colCount 0. More than 8 letters or underscores abandons the match.
                        if ((ch >= 'A' && ch <= 'Z') || ch == '_')
                        {
                            colCount++;
                            if (colCount > 8)
                            {
                                state = 1;
                            }
                        } 
                        else if (ch == 32)
                        {
                            // This only peeks at the next character without consuming it. The '('
                            // itself is then skipped by state 60.
                            if (posn < notes.Length && notes[posn] == '(')
                            {
                                state = 60;             // open parenthesis
                            }
                            else
                            {
                                state = 80;
                            }
                            // spCount is reset so that state 80 counts exactly three closing
                            // asterisks.
                            spCount = 0;
                        }
                        else
                        {
                            state = 1;
                        }
                        break;

                    case 60:    // close parenthesis
                        // Anything, including asterisks and line breaks, is skipped until ')'. An
                        // unclosed bracket therefore runs to the end of the notes and yields -1.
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

            // A header cut off by the end of notes is treated as not found.
            if (state == 90)
            {
                return startFound;
            }
            else
            {
                return -1;
            }
        }

        public static void setRecNum(int no)
        {
            recNo = no;
        }
    }
}

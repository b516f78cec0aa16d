using com.peltatec.inaport.db.indexes;
using System;


namespace com.peltatec.inaport.db.indexes
{
    /// <summary>
    /// Jaro-Winkler score with extra partial credit when unmatched characters form a similar pair
    /// listed in sp. Equal strings score 1.
    /// </summary>
    public class JaroWinkler : IFuzzyCompare
    {
        // JaroWinkler Algorithm. The higher the "value" (0-1), the more accurate the result. For instance,
        // 0 means the two strings are different totally, 1 means they are exactly the same. This algorithm is
        // BETTER for details matching. It recognizes approximate transpositions of characters. 
        //
        // Comparison is case-insensitive.

        public JaroWinkler()
        {
            // Fill the table of similar character pairs once; each pair adds 0.3 after scaling
            if (!m_adjwtInitialised)
            {
                for (int i = 0; i < 36; i++)
                {
                    // Both orders are set, so a lookup gives the same weight whichever string
                    // holds which character.
                    adjwt[(int)sp[i, 0], (int)sp[i, 1]] = 3;
                    adjwt[(int)sp[i, 1], (int)sp[i, 0]] = 3;
                }
                // The table and this flag are static, so the first constructed instance fills the
                // table and every instance shares it.
                m_adjwtInitialised = true;
            }
        }

        /// <summary>
        /// True for any character that is not an ASCII digit 0-9.
        /// </summary>
        static private bool NOTNUM(char c)
        {
            return (c > '9' || c < '0') ? true : false;
        }

        /// <summary>
        /// Guards indexing into adjwt (91 x 91): only codes 1..90 are looked up, which covers
        /// upper-case letters, digits and space.
        /// </summary>
        static private bool INRANGE(char c)
        {
            return (c > 0 && c < 91) ? true : false;
        }

        // The comparison method for IFuzzyCompare interface. The results can be 1 (the strings are completely the same),
        // 0 (totally different) and values in between (degree of similarity).
        public double Compare(string stringOne, string stringTwo)
        {
            // check for nulls or empty strings. ensures that we don't get divide by zero errors.
            if (String.IsNullOrEmpty(stringOne) && String.IsNullOrEmpty(stringTwo))
            {
                return 1;
            }
            else if (String.IsNullOrEmpty(stringOne) || String.IsNullOrEmpty(stringTwo))
            {
                return 0;
            }

            // Whitespace-only input passes the checks above, trims to nothing and then returns 0
            // from the no-match test.
            int i = 0, j = 0, l = 0;

            // Make upper case and turn into a char array. AFter that all algorithms will be case-in-sensitive.
            char[] s1 = stringOne.Trim().ToUpper().ToCharArray();
            char[] s2 = stringTwo.Trim().ToUpper().ToCharArray();

            int sLen1 = s1.Length;
            int sLen2 = s2.Length;

            // c1 and c2 have the same length of string s1 and s2. c1 is used to determine if s1[i] is in s2.
            char[] c1 = new char[s1.Length];
            char[] c2 = new char[s2.Length];
            int m, n;

            // Determine which string is longer, s1 or s2? We'll iterate through the longer string.
            if (sLen1 > sLen2)
            {
                m = sLen1;
                n = sLen2;
            }
            else
            {
                m = sLen2;
                n = sLen1;
            }

            // The maximum string length to process for finding matching letters.
            m = m / 2 - 1;
            // The match window is half the longer length minus one, never below 0. Example: a
            // longer length of 10 gives 4, so s1[i] is sought in s2[i-4..i+4]. A longer length of
            // 1 gives -1, which is clamped to 0.
            if (m < 0)
            {
                m = 0;
            }

            int cm = 0;
            int p;
            // rr clips the window at the last index of s2. Once i - m passes it, q > p and the
            // inner loop is skipped.
            int rr = sLen2 - 1;

            for (i = 0; i < sLen1; i++)
            {
                int q = i >= m ? i - m : 0;
                p = (i + m) <= rr ? (i + m) : rr;
                for (j = q; j <= p; j++)
                {
                    // Each s2 character can be claimed only once, and the first free equal
                    // character in the window wins. c1 and c2 start as '\0', and '1' marks a
                    // match.
                    if ((c2[j] != '1') && (s2[j] == s1[i]))
                    {
                        c2[j] = '1';
                        c1[i] = '1';
                        cm++;
                        break;
                    }
                }
            }
            // nothing matched
            if (cm == 0)
            {
                return (0.0);
            }

            int t = 0;
            j = 0;
            l = 0;

            // Pairs the k-th matched character of s1 with the k-th of s2. Both arrays hold cm
            // marks, so the inner scan always finds a partner.
            for (i = 0; i < sLen1; i++)
            {
                if (c1[i] == '1')
                {
                    for (j = l; j < sLen2; j++)
                    {
                        if (c2[j] == '1')
                        {
                            l = j + 1;
                            break;
                        }
                    }
                    if (s1[i] != s2[j])
                    {
                        t++;
                    }
                }
            }
            // Half the out-of-order pairs, rounded down. Example: MARTHA vs MARHTA has 6 matches
            // with T and H crossed, so t = 1.
            t = t / 2;

            // Check unmatched characters for similar character pairs
            double adjust = 0;
            // Runs only when the shorter string has unmatched characters. Unmatched entries are
            // still '\0', hence the compare with 0. An s2 character credited here becomes '2', so
            // it counts once.
            if (n> cm)
            {
                for (i = 0; i < sLen1; i++)
                {
                    if (c1[i] == 0 && INRANGE(s1[i]))
                    {
                        for (j = 0; j < sLen2; j++)
                            if (c2[j] == 0 && INRANGE(s2[j]) && adjwt[(int)s1[i], (int)s2[j]] > 0)
                            {
                                adjust += adjwt[(int)s1[i], (int)s2[j]];
                                c2[j] = '2';
                                break;
                            }
                    }
                }
            }
            // A similar pair counts as 3/10 of a match. Example: cm = 5 plus one similar pair
            // gives 5.3.
            adjust = adjust / 10.0 + cm;

            // jaro calculation
            double jaroScore = (adjust / sLen1 + adjust / sLen2 + (cm - t) / (double)cm) / 3.0;

            // jaro-winkler calculation
            if (jaroScore > 0.7)
            {
                // Prefix bonus: up to 4 equal leading characters, stopping at the first digit,
                // each closing 10% of the gap to 1. Example: MARTHA/MARHTA scores 0.944 with
                // prefix 3, giving 0.944 + 0.3 * 0.056 = 0.961.
                j = (n >= 4) ? 4 : n;
                for (i = 0; (i < j) && (s1[i] == s2[i]) && NOTNUM(s1[i]); i++)
                    ;
                if (i != 0)
                {
                    jaroScore += i * 0.1 * (1.0 - jaroScore);
                }
                // Further boost for longer strings. It requires a shorter length above 4, more
                // than i+1 matches, matches covering over half of (n + i), and a first character
                // that is not a digit.
                if ((n > 4) && (cm > i + 1) && (2 * cm > (n + i)) && NOTNUM(s1[0]))
                {
                    jaroScore += (1.0 - jaroScore) * ((double)cm - i - 1) / ((double)(sLen1 + sLen2 - i * 2 + 2));
                }
            }
            return jaroScore;

        }

        private static int[,] adjwt = new int[91, 91];             // Table of character comparison values
        private static bool m_adjwtInitialised = false;
        private static char[,] sp = new char[,]   // pairs of similar characters
             {
                { 'A','E'},{ 'A','I'},{ 'A','O'},{ 'B','V'},{ 'E','I'},
                { 'E','O'},{ 'E','U'},{ 'I','O'},{ 'I','U'},{ 'O','U'},
                { 'I','Y'},{ 'E','Y'},{ 'C','G'},{ 'E','F'},{ 'W','U'},
                { 'W','V'},{ 'X','K'},{ 'S','Z'},{ 'X','S'},{ 'Q','C'},
                { 'U','V'},{ 'M','N'},{ 'L','I'},{ 'Q','O'},{ 'P','R'},
                { 'I','J'},{ '2','Z'},{ '5','S'},{ '8','B'},{ '1','I'},
                { '1','L'},{ '0','O'},{ '0','Q'},{ 'C','K'},{ 'G','J'},
                { 'E',' '},{ 'Y',' '},{ 'S',' '}
             };
    }
}

using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace com.peltatec.inaport.parser
{

    /// <summary> Splits an input stream based upon a set of user supplied regular expressions.
    /// First you would call addToken() one or more times to define the tokens.  Each
    /// addToken() call sets a pair, which can be anything.  It's up to you to determine
    /// how the tokens should be defined.  You could use simple strings or even object
    /// pointers if you wanted.  To get into the stream, call setInput() with the
    /// string you wish to tokenize.  Finally, call nextToken() to get the next token
    /// off the stream.  Each invocation of nextToken() returns a new Token object.
    /// 
    /// </summary>
    /// <seealso cref="Token">
    /// </seealso>
    public class Tokenizer
    {
        /// <summary>
        /// Whitespace between tokens is skipped before each match. Whitespace inside quoted strings
        /// is kept because that text is consumed by the token pattern itself.
        /// </summary>
        public const string DEFAULT_SEPARATOR = "\\G[\\n\\r\\s]+";

        /// <summary> Holds tokenizing entries defined by the addToken() method </summary>
        private ArrayList m_tokenList;

        /// <summary> Used for skipping whitespace between tokens </summary>
        private Regex separator;

        /// <summary> Holds the current state of the input </summary>
        private string m_input;

        /// <summary> Holds the current state of the current pointer position in the input </summary>
        private int m_curPos;


        public Tokenizer()
        {
            m_input = "";
            m_curPos = 0;
            m_tokenList = new ArrayList();
            separator = new Regex(DEFAULT_SEPARATOR);
        }

        /// <summary> Simply sets the input.  
        /// </summary>
        public void setInput(string input)
        {
            m_input = input;
            m_curPos = 0;
        }

        /// <summary> Sets a token defintion pair.  The Object projected onto the lexeme
        /// is returned by nextToken() if the pattern is matched.  
        /// </summary>
        public void addToken(string lexeme, object token)
        {
            // Patterns are kept and tried in the order they were added, so the caller's order
            // decides which pattern wins.
            Regex pattern = new Regex(lexeme);
            m_tokenList.Add(new TokenEntry(token, pattern));
        }

        /// <summary> Returns null if there are no more tokens.  Should only throw an exception in the event
        /// of an internal bug.  
        /// </summary>
        public Token nextToken()
        {
            // Skipping whitespace before the end-of-input check means trailing blanks still lead
            // to null.
            for (; separator.IsMatch(m_input, m_curPos); )
            {
                m_curPos += separator.Match(m_input, m_curPos).Length;
            }

            // The first pattern that matches wins, even if a later pattern would match a longer
            // stretch of text.
            for (IEnumerator it = m_tokenList.GetEnumerator(); it.MoveNext(); )
            {
                TokenEntry te = (TokenEntry)it.Current;
                Regex pattern = te.pattern;

                if (pattern.IsMatch(m_input, m_curPos))
                {
                    Match matcher = pattern.Match(m_input, m_curPos);
                    m_curPos += matcher.Length;
                    return new Token(te.tokenType, matcher.Value);
                }
            }

            if (m_curPos >= m_input.Length)
            {
                return null;
            }
            else
            {
                // Raised when text remains but no pattern matches at the current position, for
                // example an unterminated quote.
                throw new TokenNotFoundException();
            }
        }

        internal class TokenEntry
        {
            internal object tokenType;
            internal Regex pattern;

            internal TokenEntry(object tokenType, Regex pattern)
            {
                this.tokenType = tokenType;
                this.pattern = pattern;
            }
        }
    }
}

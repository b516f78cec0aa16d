using System;
using System.Collections;
using com.peltatec.inaport.IPExtension;
using com.peltatec.inaport.exceptions;

namespace com.peltatec.inaport.parser
{
    /// <summary> Parses mathematical expressions using the a simple grammar (Poor-man's Recursion Descent).
    ///
    /// The grammar is:<BR>
    /// exp  ::= addTerm rel<BR>
    /// rel ::= eps | "=" addTerm | "&lt;&gt;" addTerm | "=" addTerm | "&lt;" addTerm | "&lt;=" addTerm | "&gt;" addTerm | "&gt;=" addTerm<BR>
    /// eps := epsilon or empty<BR>
    /// addTerm ::= term add<BR>
    /// add ::= eps | "+" term add | "-" term add | "&amp;" term add<BR>
    /// term ::= exp mult<BR>
    /// mult ::= eps | "*" factor mult | "/" factor mult | "%" factor mult<BR>
    /// factor ::= number | field | element | "(" exp ")" | function<BR>
    /// number ::= "1" | "2" | "3" | "4" | "5" | "6" | "7" | "8" | "9"<BR>
    /// <BR>
    /// field ::= "#" int | "#" "[" label "]"  <BR>
    /// element = letter _
    /// function ::= label "(" arglist ")"<BR>
    /// arglist ::= eps | exp arglist'<BR>
    /// arglist' ::= eps | "," exp argslist'<BR>
    /// <BR>
    /// label := letter letter'<BR>
    /// letter' := eps | letter letter'<BR>
    /// letter ::= [a..z] | [A..Z] | [0..9] | _<BR>
    /// </summary>
    /// <seealso cref="Tokenizer">
    /// </seealso>
    public class Parser
	{
		
		/// <summary>
		/// The parser is a shared singleton and these fields hold per-call state, so parse
		/// calls are serialized on the instance.
		/// </summary>
		private Tokenizer m_tokenizer;
		private Stack m_stack;
		private Token m_lookahead;
        private IPExtensionManager m_extnManager;

        private static log4net.ILog dlog = log4net.LogManager.GetLogger("debug." + typeof(Parser).FullName);

        private static Parser myHandle = null;


        private Parser()
		{
            m_extnManager = IPExtensionManager.GetIPExtensionManager();
			m_tokenizer = new Tokenizer();
			for (int i = 0; i < MathToken.TOKENS.Length; i++)
			{
				m_tokenizer.addToken((string) MathToken.TOKENS[i][0], MathToken.TOKENS[i][1]);
			}
		}
		
		/// <summary>
		/// Creates the instance on first use; calls are serialized so only one parser is built.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public static Parser getParser()
		{
			if(myHandle==null)
			{
				myHandle = new Parser();
			}
			return myHandle;
		}

		/// <summary>
		/// Returns the expression in postfix order: operands are pushed before their operator, and
		/// each function is pushed after its argument count. The stack is rebuilt on every call.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Stack parse(string input)
		{
			try
			{
				//small hack to allow legacy DBEXECSQL to be parsed as a stored procedure and executed against a connection
				input = input.Replace("dbexecsql", "dbselect");
                //replacing dbexecupdate with dbupdate to be used by service custom Activities.
                input = input.Replace("dbexecupdate", "dbupdate");
				
				// Fetches the first token into the lookahead. A blank input leaves it null.
				m_tokenizer.setInput(input);
				match(null);

				if (m_lookahead == null)
				{
					/* this means we have an empty expression which is not allowed.
					We have a requirement that all expressions be followed by a move next (eop excluded) 
					so this is considered malformed code */
					throw new ParseException(input);
				}

                m_stack = new Stack();
				parseExpression();
				if (m_lookahead != null)
				{
					// check and see if the lookahead is null -  if it is not null then throw an exception
					throw new ParseException(input);
				}
			}
			catch (ParseException e)
			{
				// Rethrowing this way resets the stack trace, but it keeps ParseException from
				// being wrapped a second time by the general handler below.
				throw e;
			}
			catch (Exception e)
			{
				throw new ParseException("There was an error when parsing expression: " + input + "\n Error message: " + e.Message);
			}
			return m_stack;
		}
		
		private void  match(string token)
		{
			// A null token means move on without checking; otherwise the current lexeme must equal
			// the expected text exactly, including case.
			if (token == null || m_lookahead.getValue().Equals(token))
			{
				try
				{
					m_lookahead = m_tokenizer.nextToken();
				}
				catch (TokenNotFoundException tnfe)
				{
					throw new ParseException(tnfe.Message);
				}
			}
			else
			{
				throw new ParseException();
			}
		}
		
		/*	primitive ::= number | field | string  */
		private void  parsePrimitive()
		{
			if (m_lookahead == null)
			{
				throw new ParseException();
			}

			try
			{
				double dbl;
				MathToken retType = (MathToken) m_lookahead.getType();
				string retVal = (string) m_lookahead.getValue();

				if (retType == MathToken.TOK_STRING)
				{
					// Quoted strings lose their outer quotes. Unquoted words from the catch-all
					// pattern are pushed as they are.
					if (retVal[0] == '"' || retVal[0] == '\'')
					{
						retVal = retVal.Substring(1, (retVal.Length - 1) - 1);
					}
					m_stack.Push(retVal);
				}
				else if (retType == MathToken.TOK_NUMBER)
				{
					dbl = System.Double.Parse(retVal, System.Globalization.CultureInfo.InvariantCulture);
					m_stack.Push(dbl);
				}
				else if (retType == MathToken.TOK_FIELDNAME)
				{
					String fieldName;
					// Turns "#[Full Name]" into "Full Name" and "#Name" into "Name". #[MF] and
					// #123 tokens carry a different type, so none of the branches here push
					// anything for them.
					if (retVal[1] == '[')
					{
						fieldName = retVal.Substring(2, (retVal.Length - 1) - 2);
					}
					else
					{
						fieldName = retVal.Substring(1);
					}
						m_stack.Push(new RecFieldToken(fieldName));
				}


			}
			catch (System.FormatException e)
			{
				throw new ParseException(e.Message);
			}
			// Runs even when nothing was pushed, so tokens of an unhandled type are consumed
			// without error.
			match(null);
		}
		
		/*  factor ::= "(" exp ")" | function | primitive
		*/
		private void  parseFactor()
		{
			if (m_lookahead == null)
			{
				throw new ParseException();
			}

			if (MathToken.TOK_OPEN_PAREN.Equals(m_lookahead.getType()))
			{
				match(MathOperator.LEX_OPEN_PAREN);
				parseExpression();
				match(MathOperator.LEX_CLOSE_PAREN);
			}
			else if (MathToken.TOK_IIF_FUNC.Equals(m_lookahead.getType()))
			{
				// added to evaluate iff functions as lazy functions now
				Token lookahead = m_lookahead; // save currnet token
				match((string) m_lookahead.getValue());
				
				// The IIF arguments are separated by markers so the evaluator can work out the
				// condition first and then evaluate only the branch it needs. The stack order is
				// END, condition, BOOL, true part, TRUE, false part, 3, func.
				m_stack.Push("IIF_END");	// end marker for this arg list
				parseExpression();
				m_stack.Push("IIF_BOOL");	// end of boolean part of arg list is also end of first iff pass
				// The comma and closing paren are optional here, so a malformed IIF call is
				// accepted without complaint.
				if (m_lookahead.getType() == MathToken.TOK_COMMA)
					match((string) m_lookahead.getValue());
				parseExpression();
				m_stack.Push("IIF_TRUE");	// end of true part of arg list
				if (m_lookahead.getType() == MathToken.TOK_COMMA)
					match((string) m_lookahead.getValue());
				parseExpression();
				if (m_lookahead.getType() == MathToken.TOK_CLOSE_PAREN)
					match((string) m_lookahead.getValue());
				
				m_stack.Push(3);	// number of elements in IIF arg list
				// The saved lexeme includes the "(", so it is the text with the parenthesis that
				// gets looked up.
				m_stack.Push(Funcs.getFunc((string) lookahead.getValue()));	// current IIF token
			}
			else if (MathToken.TOK_FUNC.Equals(m_lookahead.getType()))
			{
				Token lookahead = m_lookahead; // save it for later
				match((string) m_lookahead.getValue());
				// get the numbert of increments
				int i = parseArgList();
				match(MathOperator.LEX_CLOSE_PAREN);
				//put the numParams on the stack
				m_stack.Push(i);

				
				// Built-in functions are looked up first, and extension functions only when no
				// built-in matches. If both fail, error 2557 is raised with the function text.
				Func op = Funcs.getFunc((string) lookahead.getValue()); // wait until the arg list is parsed
				if (op != null)
				{
					m_stack.Push(op);
				}
				else
				{
					//apparently its not a Func type, so look it up as a function extension
					IPFunctionBase op2 = m_extnManager.GetFunc((string)lookahead.getValue());
					if (op2 == null)
					{
						throw new MVException(MVErrors.F_BADFUNCNAME, ((string)lookahead.getValue()));	
					}
					else
					{
						m_stack.Push(op2);
					}
				}
				  

			}
			else
			{
				parsePrimitive();
			}
		}
		
		/*  arglist ::= eps | exp | exp "," arglist   */
		private int parseArgList()
		{
			// this will attempt to handle Function() - such as Now()
			int arglistcount = 0;
			if (m_lookahead == null)
			{
				throw new ParseException();
			}

			// Supports calls with no arguments such as Now(). A trailing comma before ")" is
			// skipped and does not add to the count.
			if (!MathToken.TOK_CLOSE_PAREN.Equals(m_lookahead.getType()))
			{
				parseExpression();
				arglistcount++;
			}
			
			while (m_lookahead != null && MathToken.TOK_COMMA.Equals(m_lookahead.getType()))
			{
				match((string) m_lookahead.getValue());
				if (!MathToken.TOK_CLOSE_PAREN.Equals(m_lookahead.getType()))
				{
					parseExpression();
					arglistcount++;
				}
			}
			return arglistcount;
		}

		private void parseExponent()
		{
			// NOT applies only to the single factor that follows it, so "not a = b" parses as
			// "(not a) = b".
			if (m_lookahead != null && m_lookahead.getType() == MathToken.TOK_NOT) //unary operator
			{
				Token lookahead = m_lookahead;
				match((string) m_lookahead.getValue());
				parseFactor();
				m_stack.Push(MathOperator.getOperator((string) lookahead.getValue()));

			}
			else
			{
				parseFactor();
				// Repeated ** groups from the left, so 2 ** 3 ** 2 is evaluated as (2 ** 3) ** 2.
				while (m_lookahead != null && m_lookahead.getType() == MathToken.TOK_EXPONENT)
				{
					Token lookahead = m_lookahead;
					match((string) m_lookahead.getValue());
					parseFactor();
					m_stack.Push(MathOperator.getOperator((string) lookahead.getValue()));
				}
			}
		}
		
		private void  parseTerm()
		{
			parseExponent();
			// AND has the same precedence as *, / and %, and OR has the same precedence as + - &,
			// so they bind more tightly than comparisons.
			while (m_lookahead != null && (MathToken.TOK_MULTIPLICATIVE.Equals(m_lookahead.getType()) ||
                    MathToken.TOK_AND.Equals(m_lookahead.getType())))
			{
				Token lookahead = m_lookahead;
				match((string) m_lookahead.getValue());
				parseExponent();
				m_stack.Push(MathOperator.getOperator((string) lookahead.getValue()));
			}
		}
		
		private void  parseAddTerm()
		{
			parseTerm();
			while (m_lookahead != null && (MathToken.TOK_ADDITIVE.Equals(m_lookahead.getType()) ||
                MathToken.TOK_OR.Equals(m_lookahead.getType())))
			{
				Token lookahead = m_lookahead;
				match((string) m_lookahead.getValue());
				parseTerm();
				m_stack.Push(MathOperator.getOperator((string) lookahead.getValue()));
			}
		}
		
		private void  parseExpression()
		{
			parseAddTerm();
			// Accepts only one comparison, so "a < b < c" leaves a lookahead behind and parse
			// rejects it.
			if (m_lookahead != null && MathToken.TOK_BOOL.Equals(m_lookahead.getType()))
			{
				Token lookahead = m_lookahead;
				match((string) m_lookahead.getValue());
				parseAddTerm();
				m_stack.Push(MathOperator.getOperator((string) lookahead.getValue()));
			}
		}
	}
}

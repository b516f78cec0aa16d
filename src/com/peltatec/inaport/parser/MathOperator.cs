/*
 * Defines the fixed set of operator objects that the expression parser pushes onto its output
 * stack. Each object carries a numeric type code, the categories it belongs to, its canonical
 * lexeme and a readable description. The static constructor builds every instance once and
 * registers each under its lexemes in a lookup table. It then derives a category index from that
 * table, so the table must be filled first. Parser passes the text of the token it just matched to
 * getOperator, and getType exposes the code that tells operators apart. No instance is created
 * outside this class.
 */
using System;
using System.Collections;
using com.peltatec.utils;

namespace com.peltatec.inaport.parser
{
	
	/// <summary> This class represents a mathematical operator. There are
	/// several predefined operators currently supported.
	/// 
	/// <P>
	/// The following categories are defined.
	/// <UL>
	/// 
	/// <LI>Arithmetic
	/// <LI>Comparison
	/// <LI>Logical
	/// <LI>string
	/// <LI>Date
	/// 
	/// </UL>
	/// <P>
	/// The following operators are currently defined, with the lexeme as the primary identifier.
	/// 
	/// <UL>
	/// 
	/// <LI>Add, + - Arithmetic, string, Date
	/// <LI>Subtract, - - Arithmetic, Date
	/// <LI>Multiply, * - Arithmetic
	/// <LI>Divide, / - Arithmetic
	/// <LI>Remainder, % - Arithmetic
	/// <LI>Exponent, ** - Arithmetic
	/// <LI>string concatenation, &amp; - string
	/// <LI>string contains, $ - string
	/// <LI>equals, = - Comparison
	/// <LI>exact equals, == - Comparison
	/// <LI>not equals, &lt;&gt; - Comparison
	/// <LI>lessthan, &lt; - Comparison
	/// <LI>lessthan or equal, &lt;= - Comparison
	/// <LI>greaterthan, &gt; - Comparison
	/// <LI>greaterthan or equal, &gt;= - Comparison
	/// <LI>not, Not - Logical
	/// <LI>and, And - Logical
	/// <LI>or, Or - Logical
	/// 
	/// </UL>
	/// </summary>
	
	public sealed class MathOperator
	{
		
		/// <summary>
		/// The parentheses are public because Parser passes them to match to consume grouping
		/// tokens; neither is a key in the operator table.
		/// </summary>
		public const string LEX_OPEN_PAREN = "(";
		public const string LEX_CLOSE_PAREN = ")";
		private const string LEX_ADD = "+";
		private const string LEX_SUBTRACT = "-";
		private const string LEX_STRCAT = "&";
		private const string LEX_MULTIPLY = "*";
		private const string LEX_DIVIDE = "/";
		private const string LEX_REMAINDER = "%";
		/// <summary>
		/// Two characters long; MathToken lists its exponent pattern ahead of the single-character
		/// multiplicative one, so "**" is not read as two multiplications.
		/// </summary>
		private const string LEX_EXPONENT = "**";
		/// <summary>
		/// Not registered in the operator table, so getOperator(",") returns null.
		/// </summary>
		private const string LEX_COMMA = ",";
		private const string LEX_EQ = "=";
		private const string LEX_EEQ = "==";
		private const string LEX_NOTEQ = "<>";
		private const string LEX_LT = "<";
		private const string LEX_LTEQ = "<=";
		private const string LEX_GT = ">";
		private const string LEX_GTEQ = ">=";
		private const string LEX_STRCONTAIN = "$";
		/// <summary>
		/// The dotted spellings below are accepted by the tokenizer's AND/OR/NOT patterns, and all
		/// forms are keys in the operator table.
		/// </summary>
		private const string LEX_NOT0 = "not";
		private const string LEX_NOT1 = ".not";
		private const string LEX_NOT2 = "not.";
		private const string LEX_NOT3 = ".not.";
		private const string LEX_AND0 = "and";
		private const string LEX_AND1 = ".and";
		private const string LEX_AND2 = "and.";
		private const string LEX_AND3 = ".and.";
		private const string LEX_OR0 = "or";
		private const string LEX_OR1 = ".or";
		private const string LEX_OR2 = "or.";
		private const string LEX_OR3 = ".or.";
		
		
		/// <summary>
		/// Type codes returned by getType, spaced apart and grouped by range: arithmetic and FUNC
		/// are below 100, the string operators are at 100 and above, and comparisons and logical
		/// operators are at 200 and above.
		/// </summary>
		public const int ADD = 10;
		public const int SUB = 20;
		public const int MULTIPLY = 30;
		public const int DIVIDE = 40;
		public const int REMAINDER = 45;
		public const int EXPONENT = 50;
		public const int FUNC = 60;
		public const int STRCAT = 100;
		public const int STRCONTAIN = 110;
		public const int EQ = 200;
		public const int EEQ = 202;
		public const int NOTEQ = 205;
		public const int LT = 210;
		public const int LTEQ = 215;
		public const int GT = 220;
		public const int GTEQ = 225;
		public const int NOT = 230;
		public const int AND = 235;
		public const int OR = 240;
		
		private static readonly MathOperator _ADD;
		private static readonly MathOperator _SUBTRACT;
		private static readonly MathOperator _MULTIPLY;
		private static readonly MathOperator _DIVIDE;
		private static readonly MathOperator _REMAINDER;
		private static readonly MathOperator _EXPONENT;
		private static readonly MathOperator _FUNC;
		private static readonly MathOperator _STRCAT;
		private static readonly MathOperator _STRCCONTAIN;
		private static readonly MathOperator _EQ;
		private static readonly MathOperator _EEQ;
		private static readonly MathOperator _NOTEQ;
		private static readonly MathOperator _LT;
		private static readonly MathOperator _LTEQ;
		private static readonly MathOperator _GT;
		private static readonly MathOperator _GTEQ;
		private static readonly MathOperator _NOT;
		private static readonly MathOperator _AND;
		private static readonly MathOperator _OR;
		
		/// <summary>
		/// Keyed by lowercase lexeme; several keys can map to one shared instance, as with the four
		/// spellings of each logical operator.
		/// </summary>
		private static readonly Hashtable operators;
		
		/// <summary>
		/// Category-to-operator index, filled at the end of the static constructor from the entries
		/// of the operator table.
		/// </summary>
		private static readonly SortArrayList opCats;
		
		private const string CAT_ARITH = "Arithmetic";
		private const string CAT_COMPARE = "Comparison";
		private const string CAT_LOGICAL = "Logical";
		private const string CAT_STRING = "string";
		private const string CAT_DATE = "Date";
		
		/// <summary>
		/// Instance defaults, kept only by an instance built with the type-only constructor.
		/// </summary>
		public string[] categories = new string[] {"No category"};
		public string desc = "No description";
		public string lexeme = LEX_EXPONENT;
		private int type;
		
		static MathOperator()
		{
			_ADD = new MathOperator(ADD, new string[]{CAT_ARITH, CAT_STRING, CAT_DATE}, LEX_ADD, "Add two numbers or dates, or join two strings");
			_SUBTRACT = new MathOperator(SUB, new string[]{CAT_ARITH, CAT_DATE}, LEX_SUBTRACT, "Subtract two numbers, or days from a date");
			_MULTIPLY = new MathOperator(MULTIPLY, new string[]{CAT_ARITH}, LEX_MULTIPLY, "Multiply two numbers together: 2 * 3 = 6");
			_DIVIDE = new MathOperator(DIVIDE, new string[]{CAT_ARITH}, LEX_DIVIDE, "Divide two numbers: 6 / 2 = 3");
			_REMAINDER = new MathOperator(REMAINDER, new string[]{CAT_ARITH}, LEX_REMAINDER, "Return the remainder: 7 % 3 = 1");
			_EXPONENT = new MathOperator(EXPONENT, new string[]{CAT_ARITH}, LEX_EXPONENT, "Raise a number to a power:  2 ** 3 = 8");
			// Built with only a type code, so it keeps the default categories, description and
			// lexeme, and it is not added to the lookup table below.
			_FUNC = new MathOperator(FUNC);
			
			_STRCAT = new MathOperator(STRCAT, new string[]{CAT_STRING}, LEX_STRCAT, "Join two strings together:  'aa' & 'bb' = 'aabb'");
			_STRCCONTAIN = new MathOperator(STRCONTAIN, new string[]{CAT_STRING}, LEX_STRCONTAIN, "Test if left string is contained in right string: aa $ bbaacc = TRUE");
			
			_EQ = new MathOperator(EQ, new string[]{CAT_COMPARE}, LEX_EQ, "Test for equality (Numbers, Dates); test if right string starts with left string (Strings)");
			_EEQ = new MathOperator(EEQ, new string[]{CAT_COMPARE}, LEX_EEQ, "Test for equality (Numbers, Dates); test if right string equals left string (Strings)");
			_NOTEQ = new MathOperator(NOTEQ, new string[]{CAT_COMPARE}, LEX_NOTEQ, "Test for not equal");
			_LT = new MathOperator(LT, new string[]{CAT_COMPARE}, LEX_LT, "Test for left side less than right side");
			_LTEQ = new MathOperator(LTEQ, new string[]{CAT_COMPARE}, LEX_LTEQ, "Test for left side less than or equal to right side");
			_GT = new MathOperator(GT, new string[]{CAT_COMPARE}, LEX_GT, "Test for left side greater than right side");
			_GTEQ = new MathOperator(GTEQ, new string[]{CAT_COMPARE}, LEX_GTEQ, "Test for left side greater than or equal to right side");
			
			_NOT = new MathOperator(NOT, new string[]{CAT_LOGICAL}, LEX_NOT0, "Logical not:  NOT (1=1) = FALSE");
			_AND = new MathOperator(AND, new string[]{CAT_LOGICAL}, LEX_AND0, "Logical and:  ((1=1) AND (2=2)) = TRUE");
			_OR = new MathOperator(OR, new string[]{CAT_LOGICAL}, LEX_OR0, "Logical or:  ((1=2) OR (2=2)) = TRUE");
			// Hashtable.Add throws on a duplicate key, so every lexeme registered here must be
			// distinct; a repeat would make the static constructor fail and leave the type
			// unusable.
			operators = new Hashtable();
			operators.Add(LEX_ADD, _ADD);
			operators.Add(LEX_SUBTRACT, _SUBTRACT);
			operators.Add(LEX_MULTIPLY, _MULTIPLY);
			operators.Add(LEX_DIVIDE, _DIVIDE);
			operators.Add(LEX_REMAINDER, _REMAINDER);
			operators.Add(LEX_EXPONENT, _EXPONENT);
			
			operators.Add(LEX_STRCAT, _STRCAT);
			operators.Add(LEX_EQ, _EQ);
			operators.Add(LEX_EEQ, _EEQ);
			operators.Add(LEX_NOTEQ, _NOTEQ);
			operators.Add(LEX_LT, _LT);
			operators.Add(LEX_LTEQ, _LTEQ);
			operators.Add(LEX_GT, _GT);
			operators.Add(LEX_GTEQ, _GTEQ);
			operators.Add(LEX_STRCONTAIN, _STRCCONTAIN);
			
			// Each logical operator is reached through four spellings because the tokenizer keeps
			// the dots in the token text; for example ".AND." is lowered to ".and." and resolves
			// to the same instance as "and".
			operators.Add(LEX_NOT0, _NOT);
			operators.Add(LEX_NOT1, _NOT);
			operators.Add(LEX_NOT2, _NOT);
			operators.Add(LEX_NOT3, _NOT);
			operators.Add(LEX_AND0, _AND);
			operators.Add(LEX_AND1, _AND);
			operators.Add(LEX_AND2, _AND);
			operators.Add(LEX_AND3, _AND);
			operators.Add(LEX_OR0, _OR);
			operators.Add(LEX_OR1, _OR);
			operators.Add(LEX_OR2, _OR);
			operators.Add(LEX_OR3, _OR);
			
			// Enumeration visits one entry per key, so an operator is added once per category for
			// every key it is stored under. Add, with one key and three categories, is added three
			// times, while NOT is added four times under "Logical". The order of additions follows
			// the table's enumeration order, not the registration order above.
			opCats = new SortArrayList();
			IDictionaryEnumerator it = operators.GetEnumerator();
			while (it.MoveNext())
			{
				MathOperator op = (MathOperator) it.Value;
				for (int i = 0; i < op.categories.Length; i++)
				{
					opCats.Add(op.categories[i], op);
				}
			}
		}
		
		/// <summary>
		/// Looks up an operator by lexeme without regard to case, so "AND" and "and" both resolve.
		/// Returns null for a lexeme that is not registered.
		/// </summary>
		public static MathOperator getOperator(object token)
		{
			// Only string tokens are lowered; any other object is used as the key unchanged and
			// finds nothing, because every key is a string.
			if (token is string)
				token = ((string)token).ToLower();
			return (MathOperator) operators[token];
		}
		
		public static SortArrayList getOpCats()
		{
			// Returns the shared index itself, so a caller that changes it changes it for every
			// later caller.
			return opCats;
		}

		/// <summary>
		/// Used only for FUNC, which has no lexeme of its own.
		/// </summary>
		private MathOperator(int type)
		{
			this.type = type;
		}

		/// <summary>
		/// The categories array is stored as given and later walked by the static constructor to
		/// fill opCats.
		/// </summary>
		private MathOperator(int type, string[] cats, string l, string d)
		{
			this.type = type;
			categories = cats;
			lexeme = l;
			desc = d;
		}
		
		public int getType()
		{
			return type;
		}
	}
}

/*
 * Declares the token kinds the expression tokenizer can emit and the ordered regular-expression
 * table that maps input text to them. Parser copies TOKENS into its Tokenizer in array order. The
 * tokenizer tries the patterns in that order and takes the first that matches at the current
 * position, so an entry's place decides which kind wins when several could match.
 */
namespace com.peltatec.inaport.parser
{
	/// <summary> This class defines the tokenizer type (MathToken)
	/// used in parsing mathmatical expressions
	/// 
	/// </summary>
	
	public sealed class MathToken
	{
		public MathToken()
		{
		}
		
		/// <summary>
		/// Each kind is a distinct instance with no data, and Parser compares kinds by reference.
		/// </summary>
		public static readonly MathToken TOK_OPEN_PAREN = new MathToken();
		public static readonly MathToken TOK_CLOSE_PAREN = new MathToken();
		public static readonly MathToken TOK_ADDITIVE = new MathToken();
		public static readonly MathToken TOK_MULTIPLICATIVE = new MathToken();
		public static readonly MathToken TOK_EXPONENT = new MathToken();
		public static readonly MathToken TOK_NUMBER = new MathToken();
		public static readonly MathToken TOK_FUNC = new MathToken();
		public static readonly MathToken TOK_IIF_FUNC = new MathToken();
		public static readonly MathToken TOK_COMMA = new MathToken();
		public static readonly MathToken TOK_STRING = new MathToken();
		public static readonly MathToken TOK_FIELDID = new MathToken();
		public static readonly MathToken TOK_FIELDNAME = new MathToken();
		public static readonly MathToken TOK_MATCHFIELDVAL = new MathToken();
		public static readonly MathToken TOK_BOOL = new MathToken();
		public static readonly MathToken TOK_NOT = new MathToken();
		public static readonly MathToken TOK_AND = new MathToken();
		public static readonly MathToken TOK_OR = new MathToken();
		public static readonly object[][] TOKENS = new object[][]{
				new object[]{"\\G\\.?[aA][nN][dD](\\.|\\b)", TOK_AND}, 
				new object[]{"\\G\\.?[oO][rR](\\.|\\b)", TOK_OR}, 
				new object[]{"\\G\\.?[nN][oO][tT](\\.|\\b)", TOK_NOT}, 
				new object[]{"\\G\\<\\>", TOK_BOOL}, 
				new object[]{"\\G[\\<\\>]\\=?", TOK_BOOL}, 
				new object[]{"\\G\\=\\=?", TOK_BOOL}, 
				new object[]{"\\G\\$", TOK_BOOL}, 
				new object[]{"\\G[-+&]", TOK_ADDITIVE}, 
				new object[]{"\\G\\*\\*", TOK_EXPONENT}, 
				new object[]{"\\G[*/%]", TOK_MULTIPLICATIVE}, 
				new object[]{"\\G\\d+(\\.\\d+)?([eE][+-]?\\d+)?", TOK_NUMBER}, 
				new object[]{"\\G\\(", TOK_OPEN_PAREN}, 
				new object[]{"\\G\\)", TOK_CLOSE_PAREN}, 
				new object[]{"\\G[Ii][Ii][Ff]\\(", TOK_IIF_FUNC}, 
				new object[]{"\\G[A-Za-z0-9_]+\\(", TOK_FUNC}, 
				new object[]{"\\G,", TOK_COMMA}, 
				new object[]{"\\G\\#\\d+", TOK_FIELDID}, 
				new object[]{"\\G\\#\\[MF\\]", TOK_MATCHFIELDVAL}, 
				new object[]{"\\G\\#\\[[^\\]]+\\]", TOK_FIELDNAME}, 
				new object[]{"\\G\\#\\w+", TOK_FIELDNAME}, 
				new object[]{"\\G[^0-9'\"][A-Za-z0-9]*", TOK_STRING}, 
				new object[]{"\\G\\\"[^\\\"]*\\\"|\\'[^\\']*\\'", TOK_STRING}};
	}
}

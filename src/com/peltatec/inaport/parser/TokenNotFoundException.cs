using System;

namespace com.peltatec.inaport.parser
{
	
	/// <summary> Thrown when there is a problem with the input stream passed to the Tokenizer
	/// that it isn't possible to recognize any of the tokens.
	/// </summary>
	/// <seealso cref="Tokenizer">
	/// </seealso>
	public class TokenNotFoundException:Exception
	{
		/// <summary>
		/// Raised when text remains but no pattern matches at the current position. The parser
		/// turns it into a ParseException.
		/// </summary>
		public TokenNotFoundException()
		{
		}
		public TokenNotFoundException(string message):base(message)
		{
		}
	}
}

using System;

namespace com.peltatec.inaport.parser
{
	
	/// <summary> Thrown when there is a problem with parsing the input. </summary>
	/// <seealso cref="Tokenizer">
	/// </seealso>
	public class ParseException:Exception
	{
		/// <summary>
		/// Raised by the parser for malformed expressions; the message, when given, is usually the
		/// input text or the underlying error.
		/// </summary>
		public ParseException()
		{
		}
		public ParseException(string message):base(message)
		{
		}
	}
}

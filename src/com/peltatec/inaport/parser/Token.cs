using System;

namespace com.peltatec.inaport.parser
{
	
	/// <summary> Represents a pair of type/value.  No constraints are placed on the type,
	/// but it will usually be a String-pointer or Object.  The values are also
	/// opaque.  It is the contract between the lower-level Tokenizer and higher
	/// level Parser to determine how these objects can be used.
	/// 
	/// </summary>
	/// <seealso cref="Tokenizer">
	/// </seealso>
	public class Token
	{
		private object type;
		private object value;
		
		/// <summary>
		/// The type is normally one of the MathToken tags, and the value is the exact matched text.
		/// </summary>
		public Token(object type, object value)
		{
			this.type = type;
			this.value = value;
		}
		
		public object getValue()
		{
			return value;
		}
		
		public object getType()
		{
			return type;
		}
	}
}

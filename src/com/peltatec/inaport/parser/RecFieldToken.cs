namespace com.peltatec.inaport.parser
{
	/// <summary>
	/// A field reference (#Name or #[Full Name]) on the parsed stack; the evaluator replaces it
	/// with the field's value in the current record.
	/// </summary>
	public class RecFieldToken
	{
		private string m_fieldName;

		public RecFieldToken(string fieldName)
		{
			m_fieldName = fieldName;
		}

		public string FieldName
		{
			get { return m_fieldName; }
		}

		public override string ToString()
		{
			return "FIELD[" + m_fieldName + "]";
		}
	}
}

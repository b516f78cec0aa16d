namespace com.peltatec.utils
{
	/// <summary>
	/// The CboStrArray class is a wrapper for a string array
	/// for use in loading combo boxes.
	/// </summary>
	public class CboStrArray
	{
		private string [] item;

		public CboStrArray(string [] s)
		{
			item = s;
		}

		public string [] getItem()
		{
			return item;
		}

		public override string ToString()
		{
			// The combo box displays this text, so the array needs at least one element.
			return item[0];
		}
	}
}

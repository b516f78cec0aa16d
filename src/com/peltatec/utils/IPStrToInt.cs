using System.Collections;

namespace com.peltatec.utils
{
	/// <summary>
	/// Given a string as a key and an integer value
	/// insert this key val pair into a collection.
	/// Keys are compared case-insensitively.
	/// </summary>
	public class IPStrToInt
	{
		// m_map represents the internal data structure
		// used to store the key->value pairs.
		private SortedList m_map;
		
		// Constructor that creates the collection of Str->Int pairs
		public IPStrToInt()
		{
			// "Abc" and "ABC" are one key, and entries stay sorted by this comparer.
			m_map = new SortedList(new CaseInsensitiveComparer());
		} // end constructor


		// Precondition:
		//   None.
		// ===================================================
		// Postcondition:
		//   Inserts the key (key) and the value (val) of type integer
		//   into the collection.
		public void add(string key, int val)
		{
			// Throws ArgumentException if an equal key, ignoring case, already exists, and
			// ArgumentNullException for null.
			m_map.Add(key, val);
		} // end add

		
		// Precondition:
		//   The collection should have entries.
		// ==================================================
		// Postcondition:
		//   Returns integer element that corresponds to key.
		public int getInt(string key)
		{
			// A missing key yields null, and unboxing null to int throws NullReferenceException.
			return (int) m_map[key];
		} // end getInt method


		// Precondition:
		//   Key->value pairs were inserted using add() method
		// ==============================================
		// Postcondition:
		//   Returns an iterator object of the collection allowing
		//   forward iteration through the elements.
		public IDictionaryEnumerator enumStr()
		{
			// Key is the string and Value a boxed int. Changing the map invalidates the
			// enumerator.
			return m_map.GetEnumerator();
		} // end enumStr
	} // end class
}

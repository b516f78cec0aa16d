using System;
using System.Collections;

namespace com.peltatec.utils
{
	/// <summary>
	/// HashArrayList is a utility class that wraps a 
	/// Hashtable and ArrayLists to facilitate mapping
	/// a one to many, or what can often be a "table having 
	/// a collection" construct.
	/// </summary>
	/// <remarks>
	/// Non-existant keys return null when a get is performed.
	/// Does not maintain thread-safety.  If thread safety is
	/// required two external locks must guard the object, one
	/// for readers and one for writers.
	/// </remarks>
	public class HashArrayList
	{
		// Hash table to wrap.  Key -> ArrayList (value)
		private Hashtable m_ht;

		// Precondition:
		//   None.
		// =============================================
		// Postcondition:
		//   Initializes the hashtable.
		public HashArrayList()
		{
			// Hashtable rejects a null key, so Add and GetVals throw for null rather than
			// returning null.
			m_ht = new Hashtable();
		} // end constructor


		// Postcondition:
		//   Adds an element to the internval ArrayList;
		//   compound index member, if this is the first
		//   insert with this key, a new ArrayList is
		//   created and then the val is added to the
		//   ArrayList appropriately.  Also, if the key
		//   does not exist, it is added, if it does,
		//   the val is added to the collection.
		public void Add(object key, object val)
		{
			// Add the table entry if it doesn't exist
			if (!m_ht.ContainsKey(key))
			{
				// A key in the table always holds at least one value, unless a caller empties the
				// list that GetVals returns.
				m_ht.Add(key, new ArrayList());
			} // end if the key isn't in the table
			
			// Get the collection (val) in the table that
			// corresponds to the key
			ArrayList vals = (ArrayList) m_ht[key];

			// Add value to array list
			if (!vals.Contains(val))
			{
				// Contains scans the list using Equals, so each add is linear in that key's value
				// count. An equal value is skipped, so each list acts as an ordered set.
				vals.Add(val);
			} // end if the appropriate array list DOESN'T 
			  // already contain the value
		} // end Add method


		// Postcondition:
		//   Returns the ArrayList that corresponds directly
		//   to the key passed in.  If the key doesn't exist,
		//   null is returned.
		public ArrayList GetVals(object key)
		{
			// Return the collection corresponding to the key
			return (ArrayList) m_ht[key];
		} // end GetVals(object key) method
	} // end HashArrayList class
}

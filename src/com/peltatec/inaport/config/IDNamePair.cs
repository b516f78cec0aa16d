/*
 * Pairs an ID with a display name, which ToString returns, and looks up either one from the other
 * in a list of such pairs.
 */
using System;
using System.Collections;

using com.peltatec.utils;

using com.peltatec.utils.config;
using com.peltatec.inaport.exceptions;

namespace com.peltatec.inaport.config
{
	public class IDNamePair 	
	{
		string m_id;
		string m_name;

		public IDNamePair(string id, string name)
		{
			m_id = id;
			m_name = name;
		}


		public override string ToString() {
			return m_name;
		}

		public string getID() {
			return m_id;
		}
		public string getName() {
			return m_name;
		}
		/// <summary>
		/// Does a linear search with case-insensitive ordinal matching; the first match wins and
		/// null means none. Every list item must be an IDNamePair or the cast throws, and
		/// getIDForName works the same way.
		/// </summary>
		static public string getNameForID( string id , ArrayList list ) 
		{
			for (int i =0 ; i < list.Count; ++i ) {
				IDNamePair i2p = (IDNamePair) list[i];
				if ( id.Equals(i2p.getID(),StringComparison.OrdinalIgnoreCase) ) {
					return i2p.getName();
				}
			}
			return null;
		}

		static public string getIDForName( string name , ArrayList list ) 
		{
			for (int i =0 ; i < list.Count; ++i ) {
				IDNamePair i2p = (IDNamePair) list[i];
				if ( name.Equals(i2p.getName(),StringComparison.OrdinalIgnoreCase) ) {
					return i2p.getID();
				}
			}
			return null;
		}

	}
}

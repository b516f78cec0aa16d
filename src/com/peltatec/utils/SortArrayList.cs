/*
 * Groups values under sorted keys. Each key maps to an ArrayList of distinct values, and
 * enumeration walks the keys in SortedList order.
 */
using System;
using System.Collections;

namespace com.peltatec.utils
{
	public class SortArrayList
	{
		private SortedList m_sl;
		public SortArrayList()
		{
			m_sl = new SortedList();
		}

		public IDictionaryEnumerator GetEnumerator()
		{
			return m_sl.GetEnumerator();
		}

		public void Add(Object key, Object val)
		{
			if(!m_sl.ContainsKey(key))
			{
				m_sl.Add(key, new ArrayList());
			}
			ArrayList al = (ArrayList)m_sl[key];
			// Adding the same value twice under one key, judged by Equals, keeps a single copy.
			if(!al.Contains(val))
			{
				al.Add(val);
			}
		}

		public IEnumerator GetEnumeratorFor(Object key)
		{
			return ((ArrayList)m_sl[key]).GetEnumerator();
		}

		public ArrayList GetValsFor(Object key)
		{
			// A missing key yields null here, while GetEnumeratorFor throws for it.
			return (ArrayList) m_sl[key];
		}
	}
}

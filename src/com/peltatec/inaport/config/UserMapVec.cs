/*
 * Searches the stored UserMap entries in enumeration order and returns the target UserInfo of the
 * first entry that fits, or null when none does. Each lookup trims its argument first, so a null
 * argument throws before any search. Any element that is not a UserMap fails the cast.
 */
using System;

namespace com.peltatec.inaport.config
{
	/// <summary> UserMapVec wraps a vector containing UserMap objects
	/// </summary>
	public class UserMapVec : utils.config.ConfigVector
	{
		public UserMapVec()
		{
		}
		/// <summary>
		/// Tests each source with its Matches method but returns the paired target.
		/// </summary>
		public UserInfo MatchSource(System.String lookFor)
		{
			lookFor = lookFor.Trim();
			System.Collections.IEnumerator it = GetEnumerator();
			while (it.MoveNext())
			{
				UserMap um = (UserMap) it.Current;
				if (um.getSrc().Matches(lookFor))
					return um.getTarg();
			}
			return null;
		}
		
		public UserInfo MatchTarget(System.String lookFor)
		{
			lookFor = lookFor.Trim();
			System.Collections.IEnumerator it = GetEnumerator();
			while (it.MoveNext())
			{
				UserInfo targ = ((UserMap) it.Current).getTarg();
				if (targ.Matches(lookFor))
					return targ;
			}
			return null;
		}
		
		/// <summary>
		/// Compares ids ordinally and ignoring case, so "abc" finds a source whose id is "ABC";
		/// findTargForName does the same against full names.
		/// </summary>
		public UserInfo findTargForId(System.String id)
		{
			id = id.Trim();
			System.Collections.IEnumerator it = GetEnumerator();
			while (it.MoveNext())
			{
				UserMap um = (UserMap) it.Current;
				if (um.getSrc().getId().Equals(id, System.StringComparison.OrdinalIgnoreCase))
					return um.getTarg();
			}
			return null;
		}
		
		public UserInfo findTargForName(System.String name)
		{
			name = name.Trim();
			System.Collections.IEnumerator it = GetEnumerator();
			while (it.MoveNext())
			{
				UserMap um = (UserMap) it.Current;
				if (um.getSrc().getFullName().Equals(name, System.StringComparison.OrdinalIgnoreCase))
					return um.getTarg();
			}
			return null;
		}
	}
}

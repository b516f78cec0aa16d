using System;
using System.Collections;
using System.Text.RegularExpressions;

using com.peltatec.inaport;
using com.peltatec.inaport.exceptions;

namespace com.peltatec.utils
{
	/// <summary>
	/// IPRegexCache holds cached copies of
	/// regexes.  The idea is that any of the
	/// patterns need be parsed into Regex objects
	/// only once and then can be used repeatedly.
	/// This is an optimization.
	/// </summary>
	public class IPRegexCache
	{
		// Case preservation class for ProperCase
		// Initialized here.
		private static readonly PCaseMatchEval m_pcase
										= new PCaseMatchEval();

		// Delegate instance for ProperCase
		// that uses class from above as well
		// as the regex below.
		private static readonly MatchEvaluator m_pcaseMatchEval
										= new MatchEvaluator(m_pcase.PCase);

		// The cache itself
		private SortedList m_cache;

		// Make this static member variable because
		// there is only one of these in the entire
		// application, global.
		private static IPRegexCache m_handle;

		// Private constructor
		private IPRegexCache()
		{
			// SortedList returns null for a missing key instead of throwing, which getRegex relies
			// on.
			m_cache = new SortedList();
		} // end constructor


		// Create the one and only RegexCache that can exist
		public static IPRegexCache getIPRegex()
		{
			// If the handle is null then this is the first call
			// to this routine, so create the cache object.
			if(m_handle == null)
			{
				// Created on first use and shared by every caller, ProperCase included.
				m_handle = new IPRegexCache();
			} // end if the handle is null

			// Regardless, return the handle.
			return m_handle;
		} // end getIPRegex method


		// Precondition:
		//   pattern is a regex pattern for a Regular
		//   Expression.
		// ===========================================
		// Postcondition:
		//   Returns a Regex object that was either
		//   cached, or if not currently cached,
		//   created that now is cached.
		public Regex getRegex(string pattern)
		{
			// Search cache for pattern
			Regex rx = (Regex) m_cache[pattern];

			// If the regex isn't in the cache
			// insert it.
			if(rx == null)
			{
				// Try to create a Regex from the pattern
				try
				{
					// Create the regex
					rx = new Regex(pattern);
				} // end try
				catch(Exception re)
				{
					// There was a problem with 
					// the regex itself
					// extraInfo is really a string[] behind an object[], so storing a non-string
					// into it would throw.
					object[] extraInfo = new string[] {pattern, re.Message};
					// A bad pattern is never cached, so every later call with it throws again.
					throw new MVException(MVErrors.F_REGEX, extraInfo);
				} // end catch

				// Now cache the regex
				m_cache.Add(pattern, rx);
			} // end if
			
			// return the regex
			return rx;
		} // end getRegex(string pattern)


		/// <summary>
		/// Each word goes to PCase with its first character as group 1 and the rest as group 2. A
		/// one-character word leaves group 2 unmatched. A null source throws from Replace.
		/// </summary>
		public static string ProperCase(string source)
		{
			// The marker comes back in upper case in any input casing, never proper-cased.
			if (string.Equals(source, "NULL_VALUE", StringComparison.OrdinalIgnoreCase))
				return "NULL_VALUE";
			else
				return getIPRegex().getRegex("\\b(\\w)(\\w+)?\\b").
				       Replace(source,m_pcaseMatchEval);
		}
	} // end IPRegexCache class
}

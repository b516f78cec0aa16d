using System.Text.RegularExpressions;

namespace com.peltatec.utils
{
	/// <summary>
	/// MatchEvaluator for IPRegexCache.ProperCase: the first letter of the word (group 1) in
	/// upper case, the rest (group 2) in lower case.
	/// </summary>
	public class PCaseMatchEval
	{
		public string PCase(Match m)
		{
			return m.Groups[1].Value.ToUpper() + m.Groups[2].Value.ToLower();
		}
	}
}

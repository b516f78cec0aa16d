/*
 * Scores how alike two strings are as a double.
 */
namespace com.peltatec.inaport.db.indexes
{
	public interface IFuzzyCompare
	{
		double Compare(string s1, string s2);
	}
}

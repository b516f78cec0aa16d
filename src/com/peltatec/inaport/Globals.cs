using com.peltatec.inaport.db;

namespace com.peltatec.inaport
{
	/// <summary>
	/// State of the current run that indexes reach without a run at hand; set by IPRun_Profile.
	/// </summary>
	public class Globals
	{
		/// <summary>
		/// The open source database of the run, for SQL matches against the source (TableIndex).
		/// </summary>
		public static IPhysDB SourcePhysDB;
	}
}

using com.peltatec.inaport.profile;
using com.peltatec.inaport.orgchart;

namespace com.peltatec.inaport.common
{
	/// <summary>
	/// What a profile runner reports to and asks of its user; Main hands one object to both the
	/// profile runner and the org chart runner.
	/// </summary>
	public interface IUserPromptable : IUpdateCallback, IUpdateOrgChartRun
	{
	}
}

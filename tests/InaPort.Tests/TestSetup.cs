// The program keeps its configuration, parser and run state in statics: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace InaPort.Tests
{
	static class TestMaps
	{
		/// <summary>A field map of source, target name pairs.</summary>
		public static com.peltatec.inaport.profile.IPMapVec Map(params string[] srcTarg)
		{
			var map = new com.peltatec.inaport.profile.IPMapVec();
			for (int i = 0; i < srcTarg.Length; i += 2)
				map.addMap("", srcTarg[i], srcTarg[i + 1], 0, false, false, "");
			return map;
		}
	}
}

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

	static class TestSession
	{
		/// <summary>
		/// Sets the run's target connector for the expression functions, as the run's session does
		/// behind the licence check (Funcs.startSession); null ends it.
		/// </summary>
		public static void Target(com.peltatec.inaport.db.connectors.ConnectorBase con)
		{
			typeof(com.peltatec.inaport.parser.Funcs).GetField("targConnector",
				System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, con);
		}
	}
}

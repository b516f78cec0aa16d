namespace com.peltatec.inaport.db.connectors
{
	/// <summary>
	/// Type ids returned by ConnectorBase.getID; the licence manager decides by them which
	/// connectors a licence allows.
	/// </summary>
	public class Connector
	{
		public const int TYPE_EXCEL = 500;
		public const int TYPE_DBASE = 900;
		public const int TYPE_GOLDMINE = 1400;
		public const int TYPE_GOLDMINE_7 = 1410;
	}
}

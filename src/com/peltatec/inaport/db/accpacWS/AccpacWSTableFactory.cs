namespace com.peltatec.inaport.db.accpacWS
{
	using com.peltatec.inaport.db.accpac;

	/// <summary>
	/// Table factory of the Sage CRM web-service connector: the Accpac logical tables, over
	/// AccpacWSPhysTable (which AccPacTableFactory picks for a ConnectorAccPacWS).
	/// </summary>
	public class AccpacWSTableFactory : AccPacTableFactory
	{
	}
}

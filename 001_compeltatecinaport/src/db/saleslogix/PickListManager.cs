namespace com.peltatec.inaport.db.saleslogix
{
	/// <summary>
	/// The SalesLogix pick lists of a physical store, as ISLXPhysDB.getPickListManager hands them
	/// out. No caller reads a pick list yet, so it carries no members.
	/// </summary>
	public class PickListManager
	{
	}
}

namespace com.peltatec.inaport.enums
{
	/// <summary>
	/// Types of the global variables given on the command line (-s, -n, -b); each value is the
	/// matching GlobalVar type code (GlobalVar.STRING, DOUBLE, BOOL).
	/// </summary>
	public enum LDataTypes
	{
		stringType = 0,
		numType = 1,
		boolType = 2
	}
}

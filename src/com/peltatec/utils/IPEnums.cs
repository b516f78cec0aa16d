/*
 * Declares a class with no members besides an empty public parameterless constructor.
 */
namespace com.peltatec.utils
{
  public class IPEnums
  {
	public IPEnums()
	{
	}
  }

}

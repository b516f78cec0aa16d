/*
 * Holds fixed constants only: the product name and system name, plus an upgrade year, month and
 * day, also kept as one readable string.
 */
namespace com.peltatec.inaport
{
	public sealed class MVEnums
	{
		public const string PRODUCTNAME = "Inaport";
		public const string SYSNAME = "Inaport";
        public const int UPGRADE_YEAR = 2023;
        public const int UPGRADE_MTH = 1;
        public const int UPGRADE_DAY = 1;
        public const string UPGRADE_DATE = "January 1, 2023";
    }
}

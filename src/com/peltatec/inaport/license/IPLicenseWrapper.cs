using System;

namespace com.peltatec.inaport.license
{
	/// <summary>
	/// Read access to a loaded, signature-checked IPLicense. Edition and record limit are licence
	/// attributes; a licence without them has no edition and a record limit of 0 (no records).
	/// </summary>
	public class IPLicenseWrapper
	{
		public const string ATTR_EDITION = "Edition";
		public const string ATTR_MAXRECCOUNT = "MaxRecCount";

		private IPLicense m_lic;

		public IPLicenseWrapper(IPLicense lic)
		{
			m_lic = lic;
		}

		private IPLicenseAttr getAttr(string name)
		{
			foreach (IPLicenseAttr attr in m_lic.Attrs)
			{
				if (name.Equals(attr.Name, StringComparison.OrdinalIgnoreCase))
					return attr;
			}
			return null;
		}

		public string getLicenseNumber()
		{
			return m_lic.LicenseID.ToString("000000");
		}

		public string getKeyCode()
		{
			return m_lic.KeyCode;
		}

		public DateTime getIssueDate()
		{
			return m_lic.IssueDate;
		}

		public DateTime ValidToDate
		{
			get { return m_lic.ValidTo; }
		}

		public DateTime getMaintainExpireDate()
		{
			return m_lic.SA_To;
		}

		public string getTarget()
		{
			return m_lic.Target ?? "";
		}

		public string getProduct()
		{
			return m_lic.ProductName ?? "";
		}

		public string getLicenseType()
		{
			return m_lic.LicenseType ?? "";
		}

		public string getEdition()
		{
			IPLicenseAttr attr = getAttr(ATTR_EDITION);
			if (attr == null || attr.SVal1 == null)
				return "";
			return attr.SVal1;
		}

		public int getMaxRecCount()
		{
			IPLicenseAttr attr = getAttr(ATTR_MAXRECCOUNT);
			int cnt;
			if (attr == null || !Int32.TryParse(attr.IntVal1, out cnt))
				return 0;
			return cnt;
		}

		/// <summary>
		/// Outside its validity period (UTC).
		/// </summary>
		public bool isExpired()
		{
			DateTime now = DateTime.UtcNow;
			return now < m_lic.ValidFrom || now > m_lic.ValidTo;
		}

		/// <summary>
		/// Software assurance ended before this version was released (MVEnums.UPGRADE_*), so the
		/// licence does not cover this version.
		/// </summary>
		public bool isSAExpired()
		{
			return m_lic.SA_To < versionDate();
		}

		public int DaysToSAExpired()
		{
			return (m_lic.SA_To - DateTime.UtcNow).Days;
		}

		private static DateTime versionDate()
		{
			return new DateTime(MVEnums.UPGRADE_YEAR, MVEnums.UPGRADE_MTH, MVEnums.UPGRADE_DAY, 0, 0, 0, DateTimeKind.Utc);
		}
	}
}

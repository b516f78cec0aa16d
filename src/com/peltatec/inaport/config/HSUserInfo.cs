using System;

namespace com.peltatec.inaport.config
{
	/// <summary>
	/// A HubSpot owner as a user: id is the owner id, login the email; IsActive tells whether the
	/// owner is still active in the portal.
	/// </summary>
	public class HSUserInfo : UserInfo
	{
		public bool IsActive { get; set; }

		public HSUserInfo() : base()
		{
		}
	}
}

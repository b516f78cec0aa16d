/*
 * Holds a user built from id, login and first and last name. The SELECT constant lists those four
 * columns, and instances sort by their ToString text.
 */
using System;
using System.Web.Services;
using com.peltatec.inaport.exceptions;
using log4net;

namespace com.peltatec.inaport.config {
	public class SFDCUserInfo : UserInfo, IComparable {
    public const string SQLSELECT = "SELECT id, alias, firstname,  lastname FROM user";
    static ILog dlog = LogManager.GetLogger ("debug." + typeof (SFDCUserInfo).FullName);
    
		public SFDCUserInfo() {
		}
		public SFDCUserInfo (string id, string login, string firstname, string lastname) : base(){
			setId (id);
			setLogin (login);
			// A null name part concatenates as empty, so a null first name with "Lee" gives "
			// Lee".
			setFullName (firstname + " " + lastname);
		}

		/// <summary>
		/// A null argument sorts first; any non-SFDCUserInfo argument throws.
		/// </summary>
		public int CompareTo (object other) {
			if (other == null) {
				return 1;
			}
			
			SFDCUserInfo o = other as SFDCUserInfo;
			if (o != null) {
				return ToString().CompareTo (o.ToString());
			} else {
				throw new ArgumentException ("CompareTo Object is not a SFDCUserInfo");
			}
		}		
	}
}

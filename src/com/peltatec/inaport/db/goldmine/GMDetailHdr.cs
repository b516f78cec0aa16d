/*
 * Holds one detail header as an account number and a profile name cut from a raw name string.
 * ToString returns that profile name.
 */
using System;

namespace com.peltatec.inaport.db.goldmine
{
	public class GMDetailHdr
	{

		public string acntNo;
		public string profileName;

		 private const string FLDKEY_1="Title";
		 private const string FLDKEY_2="LinkAcct";
		 private const string FLDKEY_3="Country";
		 private const string FLDKEY_4="Zip";
		 private const string FLDKEY_5="Ext";
		 private const string FLDKEY_6="State";
		 private const string FLDKEY_7="Address1";
		 private const string FLDKEY_8="Address2";
		 private const string FLDKEY_9="Address3";
		 private const string FLDKEY_10="Dear";
		 private const string FLDKEY_11="Fax";
		private const string FLDKEY_12="MergeCodes";

		public GMDetailHdr(string acntNo, string name) : this(acntNo, name, null)
		{}

		/// <summary>
		/// profileName is the text before the first run of four spaces, so "Spouse    x" gives
		/// "Spouse". A name without such a run is kept whole, and a null name throws
		/// NullReferenceException.
		/// </summary>
		public GMDetailHdr(string acntNo, string name, string fldNames) 
		{
			this.acntNo=acntNo;

			int firstWS;

			if ((firstWS = name.IndexOf("    ")) != -1)
				 profileName = name.Substring(0, firstWS);
			     else profileName = name;
		}

		public override string ToString()
		{
			return profileName;
		}
	}
}

/*
 * Loads a license from an XML file, verifies it and answers questions about it. IPLicense and
 * IPLicenseAttr are plain holders that XmlSerializer fills from the file.
 * IPLicenseMgr.getLicenseMgr works out a file name and builds a new manager. Its LoadLicense
 * deserialises the file, passes it through CheckLicFile, which validates the embedded XML
 * signature and compares lic.Hash with a value computed from the signing key, and then wraps the
 * result in an IPLicenseWrapper. The static m_handle and m_cachedFileName keep the last manager
 * that loaded successfully. The remaining methods delegate to the wrapper or match connector IDs
 * to the license target, and checkLicense throws MVException on the first rule that fails.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;

using log4net;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.config;


namespace com.peltatec.inaport.license {
	////////////////////////////////////////////////////////////////////////////////
	//
	// Class:         License
	// Inherits:      NA
	// Abstract:      No
	//
	// Description:   Container referencing license elements, for deserialisation
	//
	////////////////////////////////////////////////////////////////////////////////
	public class IPLicense {// grab XML to instantiate

		#region Private variables
		private int			m_licenseID;
		private string		m_invoiceNumber;
		private string		m_application;
		private string		m_target;
		private string		m_productName;
		private string		m_licenseType;
		private string		m_keyCode;
		private DateTime	m_issueDate;
		private DateTime	m_validFrom;
		private DateTime	m_validTo;
		private DateTime	m_sa_From;
		private DateTime	m_sa_To;
		private string		m_partner;
		private string		m_SentToEmail;
		private string		m_EUCompany;
		private string		m_Hash;
		private ArrayList m_Attrs;
		#endregion
		#region Constructor + destructor
		/// <summary>
		/// XmlSerializer calls this parameterless constructor before it assigns elements, so these
		/// become the values of anything the file omits: Partner, SentToEmail and EUCompany read as
		/// "NotSupplied", Hash as empty, and Attrs as an empty list rather than null.
		/// </summary>
		public IPLicense(){
			m_validFrom = DateTime.MinValue.ToUniversalTime();
			m_validTo =  DateTime.MinValue.ToUniversalTime();
			m_sa_To	 =  DateTime.MinValue;
			m_partner = "NotSupplied";
			m_SentToEmail = "NotSupplied";
			m_EUCompany = "NotSupplied";
			m_Hash = "";
			m_Attrs = new ArrayList();
		}
		#endregion

		#region SecureParam accesors

		public int LicenseID {
			get{return m_licenseID;}
			set{m_licenseID = value;}
		}

		public string InvoiceNumber {
			get{return m_invoiceNumber;}
			set{m_invoiceNumber = value;}
		}

		public string Application {
			get{return m_application;}
			set{m_application = value;}
		}

		public string Target {
			get{return m_target;}
			set{m_target = value;}
		}

		public string ProductName {
			get{return m_productName;}
			set{m_productName = value;}
		}

		public string LicenseType {
			get{return m_licenseType;}
			set{m_licenseType = value;}
		}

		public string KeyCode {
			get{return m_keyCode;}
			set{m_keyCode = value;}
		}

		public DateTime IssueDate {
			// The date getters convert on every read while the setters store the value as given;
			// by DateTime.ToUniversalTime, a Utc value is unchanged, while a Local or Unspecified
			// value is shifted by the machine's offset.
			get{return m_issueDate.ToUniversalTime();}
			set{m_issueDate = value;}
		}

		public DateTime ValidFrom {
			get{
				return m_validFrom.ToUniversalTime();
			}
			set{m_validFrom = value;}
		}

		public DateTime ValidTo {
			get{return m_validTo.ToUniversalTime();}
			set{m_validTo = value;}
		}

		public DateTime SA_From {
			get{return m_sa_From.ToUniversalTime();}
			set{m_sa_From = value;}
		}

		public DateTime SA_To {
			get{return m_sa_To.ToUniversalTime();}
			set{m_sa_To = value;}
		}

		public string Partner {
			get{return m_partner;}
			set{m_partner = value;}
		}

		public string SentToEmail {
			get{return m_SentToEmail;}
			set{m_SentToEmail = value;}
		}

		public string EUCompany {
			get{return m_EUCompany;}
			set{m_EUCompany = value;}
		}


		/// <summary>
		/// Must equal, as an exact ordinal string match, the Base64 value that CheckLicFile derives
		/// from the signing key, or the license is rejected.
		/// </summary>
		public string Hash {
			get{return m_Hash;}
			set{m_Hash = value;}
		}

		/// <summary>
		/// XmlArrayItem maps each item element of the untyped ArrayList to IPLicenseAttr;
		/// IsNullable=false means a null list is omitted rather than written as nil.
		/// </summary>
		[XmlArrayItem(typeof(IPLicenseAttr)),
		XmlArray(IsNullable=false)]
		public ArrayList Attrs {
			get{return m_Attrs;}
			set{m_Attrs = value;}
		}

		#endregion

	}


	////////////////////////////////////////////////////////////////////////////////
	//
	// Class:         Attribute
	// Inherits:      NA
	// Abstract:      No
	//
	// Description:   Container referencing license child elements, for deserialisation
	//
	////////////////////////////////////////////////////////////////////////////////
	public class IPLicenseAttr { // grab XML to instantiate

		#region Private variables
		/// <summary>
		/// Every value, including the Int and Date ones, is kept as the raw string from the XML;
		/// this class does no parsing or range checks.
		/// </summary>
		private	string	m_Name;
		private	string	m_Desc;
		private	string	m_AttrType;
		private	string	m_IntVal1;
		private	string	m_IntVal2;
		private	string	m_IntVal3;
		private	string	m_SVal1;
		private	string	m_SVal2;
		private	string	m_SVal3;
		private	string	m_DateVal1;
		private	string	m_DateVal2;
		private	string	m_DateVal3;
		#endregion
		#region Constructor + destructor
		public IPLicenseAttr(){
		}
		#endregion

		#region SecureParam accesors
		public string Name {
			get{return m_Name;}
			set{m_Name = value;}
		}

		public string Desc {
			get{return m_Desc;}
			set{m_Desc = value;}
		}

		public string AttrType {
			get{return m_AttrType;}
			set{m_AttrType = value;}
		}

		public string IntVal1 {
			get{return m_IntVal1;}
			set{m_IntVal1 = value;}
		}

		public string IntVal2 {
			get{return m_IntVal2;}
			set{m_IntVal2 = value;}
		}

		public string IntVal3 {
			get{return m_IntVal3;}
			set{m_IntVal3 = value;}
		}

		public string SVal1 {
			get{return m_SVal1;}
			set{m_SVal1 = value;}
		}

		public string SVal2 {
			get{return m_SVal2;}
			set{m_SVal2 = value;}
		}

		public string SVal3 {
			get{return m_SVal3;}
			set{m_SVal3 = value;}
		}

		public string DateVal1 {
			get{return m_DateVal1;}
			set{m_DateVal1 = value;}
		}

		public string DateVal2 {
			get{return m_DateVal2;}
			set{m_DateVal2 = value;}
		}

		public string DateVal3 {
			get{return m_DateVal3;}
			set{m_DateVal3 = value;}
		}

		#endregion
	}


	////////////////////////////////////////////////////////////////////////////////
	//
	// Class:         LicenseMgr
	// Inherits:      NA
	// Abstract:      No
	//
	// Description:   Encapsulates license functions and data.
	//
	//								Singleton, but handle to actual license, IPLicenseWrapper,
	//								can change if another license is requested.
	//
	////////////////////////////////////////////////////////////////////////////////
	public class IPLicenseMgr {
		private	static log4net.ILog	dlog	= log4net.LogManager.GetLogger("debug." + typeof(IPLicenseMgr).FullName); 

		#region Private variables

		/// <summary>
		/// Shared by all callers: the last manager whose license loaded and verified, or null after
		/// any failed load.
		/// </summary>
		private static	IPLicenseMgr		m_handle;
		/// <summary>
		/// Written by LoadLicense only after verification succeeds, and compared in getLicenseMgr
		/// to decide whether to load again.
		/// </summary>
		private static	string				m_cachedFileName;
		/// <summary>
		/// Every query method dereferences this, so only instances returned by getLicenseMgr, which
		/// have always loaded a license, are usable.
		/// </summary>
		private			IPLicenseWrapper	m_lic;

		#endregion

		#region Constructor + destructor

		/// <summary>
		/// Protected so that instances are normally obtained through getLicenseMgr, which loads a
		/// license before handing one out.
		/// </summary>
		protected IPLicenseMgr(){
		}
		#endregion

		#region Static singleton method

		/// <summary>
		/// Returns the cached manager or builds a new one. Example: a first call with null reads
		/// the configured name, say a.xml, loads it and caches it; a later call with a.xml returns
		/// the same instance without reading the file; a call with b.xml loads b.xml and replaces
		/// the cache, while earlier holders keep their old instance.
		/// </summary>
		public static IPLicenseMgr getLicenseMgr(string licFileName = null){

			// A name that is null, empty or contains the literal "License file path" falls back to
			// the license file in the UI configuration.
			if (string.IsNullOrEmpty(licFileName) || (licFileName.Contains("License file path"))){
				licFileName = IPConfigData.getIPConfigData().getUIData().getLicFile();
			}
			// Still empty after the fallback means there is no file to open, so the call fails
			// before any load is attempted.
			if (string.IsNullOrEmpty(licFileName)) {
				if (dlog.IsDebugEnabled) dlog.Fatal("IPLicenseMgr: license file name is NULL or EMPTY");
				throw new MVException(33400);
			}

			// The comparison is exact and case-sensitive, so the same file named with different
			// case or by another path is loaded again.
			if( (m_handle == null) || !licFileName.Equals(m_cachedFileName)){ // cache it (normally done via singleton)
				if (dlog.IsDebugEnabled) dlog.Debug("License file name = " + licFileName);

				IPLicenseMgr inst = new IPLicenseMgr();
				inst.LoadLicense(licFileName); // -> build a license
				// Assigned only after LoadLicense returns. A load that throws sets m_handle to
				// null in the catch blocks, so a bad license is never cached, a previously cached
				// good one is also dropped, and the next call tries again.
				m_handle = inst;
				// may have raised an exception, which would never cache bad licenses 
			}

			return m_handle;
		}

		#endregion

		#region Private methods


		/// <summary>
		/// Checks the file on two levels: the XML signature must verify, and lic.Hash must match a
		/// value derived from the key carried in the signature's KeyInfo. Returns false when either
		/// check fails; any exception clears the shared cache and is rethrown.
		/// </summary>
		private static bool CheckLicFile(string fileName, IPLicense lic) {
			    
			try {
			    
			    
				// content is read into memory
				XmlDocument doc = new XmlDocument();
				// Must stay true, because signature digests cover the exact text and dropping
				// whitespace nodes would make CheckSignature fail.
				doc.PreserveWhitespace = true;
				// A null resolver keeps Load from fetching external DTDs or entities that the file
				// references.
				doc.XmlResolver = null;
				doc.Load(fileName);
			    
				// Create a new SignedXml object and pass it and the XML in the file
				SignedXml signedXml = new SignedXml(doc);

				// get the signature element
				XmlNodeList nodeList = doc.GetElementsByTagName("Signature");
				// Only the first element named Signature is used; if there is none, Item(0) is
				// null, LoadXml throws, and the catch below handles it.
				signedXml.LoadXml((XmlElement) nodeList.Item(0));
			    
				// With no argument, CheckSignature verifies against the key found in the
				// signature's own KeyInfo.
				bool selfConsistent = signedXml.CheckSignature();

				// public key sent in the XML signature
				System.Collections.IEnumerator enumerator = signedXml.KeyInfo.GetEnumerator();
				// Only the first KeyInfo clause is read, and the cast below needs it to be an
				// RSAKeyValue; any other clause type throws.
				enumerator.MoveNext();
				// false exports only the public parameters, the exponent and the modulus.
				RSAParameters xmlLicKey = ((System.Security.Cryptography.Xml.RSAKeyValue) enumerator.Current).Key.ExportParameters(false);

				// Hash it 
				SHA512Managed Hash = new SHA512Managed();
				// The ID is formatted to at least six digits, e.g. 42 becomes "000042", while
				// 1234567 keeps all seven.
				char[] licenceAsChars = lic.LicenseID.ToString("000000").ToCharArray();
				byte[] licenceAsBytes = new byte[licenceAsChars.Length];
				// Convert.ToByte on a char takes its code unit, so each ASCII digit becomes one
				// byte, e.g. '0' becomes 48.
				for (int i = 0; i < licenceAsChars.Length; i++) licenceAsBytes[i] = System.Convert.ToByte(licenceAsChars[i]);
				// A null output buffer means TransformBlock only feeds the hasher; the ID bytes go
				// in first, then the exponent.
				Hash.TransformBlock(licenceAsBytes, 0, licenceAsBytes.Length, null, 0);
				Hash.TransformBlock(xmlLicKey.Exponent, 0, xmlLicKey.Exponent.Length, null, 0);
				bool checksOut = System.Convert.ToBase64String(Hash.TransformFinalBlock(xmlLicKey.Modulus, 0, xmlLicKey.Modulus.Length)).Equals(lic.Hash);

				// OK, signed XML OK and hash admin key parameters OK
				return selfConsistent && checksOut;

			}catch (Exception e){
				m_handle = null;
				dlog.Fatal("CheckLicFile: execption when checking license " + fileName + Environment.NewLine + e.Message);
			    
				// Rethrown after logging, so LoadLicense's catch wraps it with the file name.
				throw e;
			}
		}

		/// <summary>
		/// Deserialises the file into IPLicense, rejects it unless CheckLicFile passes, then
		/// installs the wrapper and records the file name. Every failure leaves as an MVException:
		/// existing MVExceptions pass through unchanged, and any other exception is wrapped with
		/// the file name and its message text.
		/// </summary>
		private void LoadLicense(string fileName) {

			try {
				#region deserialise the XML serialsied license

				// create reader & open file
				System.IO.StreamReader file = System.IO.File.OpenText(fileName);
				XmlSerializer s = new XmlSerializer(typeof(IPLicense));
				// The serializer sets public properties from matching elements; the Signature
				// element has no matching property and is ignored here.
				IPLicense lic = (IPLicense) s.Deserialize(file);

				// seralised, so close file now
				file.Close();
				#endregion	
			
				// Has to follow deserialisation because the check reads LicenseID and Hash from
				// the parsed object; false means the file parsed but failed verification.
				if (!CheckLicFile(fileName, lic)){ // checks sig and hash
					throw new MVException(33506, fileName);
				}
			    
				m_lic = new IPLicenseWrapper(lic);

				// Set only after verification, so getLicenseMgr never counts an unverified file as
				// cached.
				m_cachedFileName = fileName; // to cache it


			}catch (Exception e){
				m_handle = null;

				string msg = e.Message;
				// XmlSerializer gives a general outer message and reports the actual parse problem
				// in the inner exception, so both are kept.
				if(e.InnerException != null) {
					msg += Environment.NewLine + e.InnerException.Message;
				}
				dlog.Fatal("LoadLicense: exception when loading license " + fileName + Environment.NewLine + msg);
			    
				if (e is MVException) throw (MVException)e;
				throw new MVException(33526, fileName, msg);
			}


		}

		#endregion

		#region Wrapper calls through to IPLicenseWrapper


		/// <summary>
		/// These calls go straight to IPLicenseWrapper and need m_lic to have been set by
		/// LoadLicense.
		/// </summary>
		public string getLicenseNumber(){
			return m_lic.getLicenseNumber();
		}

		public string getKeyCode(){
			return m_lic.getKeyCode();
		}

		public DateTime getIssueDate(){
			return m_lic.getIssueDate();
		}


		public DateTime getExpireDate(){
			return m_lic.ValidToDate;
		}

		public DateTime getMaintainExpireDate(){
			return m_lic.getMaintainExpireDate();
		}

		public string getTarget(){
			return m_lic.getTarget();
		}

		public string getEdition(){
			return m_lic.getEdition();
		}

		public string getLicenseType(){
			return m_lic.getLicenseType();
		}


		/// <summary>
		/// Any count of 9999 or more becomes NO_REC_LIMIT. For example, 500 returns 500, 9999 and
		/// 20000 both return -1, and 0 stays 0 so that checkLicense can reject it.
		/// </summary>
		public  int getMaxRecCount(){
			int val = m_lic.getMaxRecCount();
			if (val >= 9999){
				val = NO_REC_LIMIT;
			}
			return val;
		}

		public bool isLicEval() {
			// Needs both the type EVAL (case-sensitive) and a raw record count of exactly 10; an
			// EVAL license with any other count does not qualify, and this result decides whether
			// checkLicense(con) calls validateLicEntry.
			return (m_lic.getLicenseType().Equals("EVAL") && m_lic.getMaxRecCount() == 10 ) ;
		}

		/// <summary>
		/// Enterprise also counts as Professional; both comparisons ignore case.
		/// </summary>
		public bool isLicPro() {
			return (m_lic.getEdition().Equals("Professional", StringComparison.OrdinalIgnoreCase)
				|| m_lic.getEdition().Equals("Enterprise", StringComparison.OrdinalIgnoreCase) );
		}

		public bool isLicEnterprise() {
			return m_lic.getEdition().Equals("Enterprise", StringComparison.OrdinalIgnoreCase);
		}

		#endregion



		/// <summary>
		/// isValidConnector compares these target strings case-sensitively, while
		/// getAllowedConTypes ignores case.
		/// </summary>
		public const string TARGET_GM56EDU		= "GoldMine V5.x, V6.x E/D/U";
		public const string TARGET_GM56SU		= "GoldMine V5.x, V6.x S/U";
		public const string TARGET_GM7EDU		= "GoldMine V7.x E/D/U";
		public const string TARGET_GM7SU		= "GoldMine V7.x S/U";
		public const string TARGET_GM7_PE_EDU	= "GoldMine V7.x, GMPE E/D/U";
		public const string TARGET_GM7_PE_SU	= "GoldMine V7.x, GMPE S/U";
		public const string TARGET_HEAT			= "HEAT";
		public const string TARGET_CRM			= "SageCRM";
		public const string TARGET_CRMCOM		= "SageCRMcom";
		public const string TARGET_SLX			= "SalesLogix";
		public const string TARGET_ACT			= "ACT";
		public const string TARGET_DYN			= "DynamicsCRM";
		public const string TARGET_SFDC			= "Salesforce";
		public const string TARGET_HUBSPOT		= "Hubspot";
		public const string TARGET_CDM			= "CDM_Excel";
		/// <summary>
		/// Returned by getMaxRecCount in place of large counts; the run loop treats -1 as no limit.
		/// </summary>
		public const int NO_REC_LIMIT			= -1;


		public bool isExpired(){
			return m_lic.isExpired();
		}


		public bool isSAExpired(){
			return m_lic.isSAExpired();
		}

		public int DaysToSAExpired(){
			return m_lic.DaysToSAExpired();
		}


		/// <summary>
		/// Returns [licensed, other]. The target connector wins when both are valid. The source is
		/// tried only when the target is not valid, and never under a TARGET_CDM license. For
		/// example, an invalid target with a valid source under another license gives [src, targ],
		/// and neither valid gives [null, null], which callers must check.
		/// </summary>
		public com.peltatec.inaport.db.connectors.ConnectorBase[] findLicensedCon(com.peltatec.inaport.db.connectors.ConnectorBase srcCon, com.peltatec.inaport.db.connectors.ConnectorBase targCon){

			com.peltatec.inaport.db.connectors.ConnectorBase[] rtsList = new com.peltatec.inaport.db.connectors.ConnectorBase[2];

			if (isValidConnector(targCon)) {
				rtsList[0] = targCon;
				rtsList[1] = srcCon;
			}
			else
				if ((!m_lic.getTarget().Equals(IPLicenseMgr.TARGET_CDM)) && isValidConnector(srcCon)) {
				rtsList[0] = srcCon;
				rtsList[1] = targCon;
			}

			return rtsList;
		}

		/// <summary>
		/// Matches a connector's numeric ID to the only target that permits it; unlisted IDs, or an
		/// ID paired with another target, give false. For example, 1205 is valid only when the
		/// target equals TARGET_CRM exactly. con must not be null.
		/// </summary>
		public bool isValidConnector(com.peltatec.inaport.db.connectors.ConnectorBase con) {
			bool isValid = false;

			String targ = m_lic.getTarget();

			switch (con.getID()) {

				case 100:
				case 110:
					isValid =  targ.Equals(TARGET_HEAT);
					break;

				case 1200:
				case 1205:
				case 1206:
				case 1220:
				case 1250:
					isValid =  targ.Equals(TARGET_CRM);
					break;


				case 1210: 
				case 1240: 
					isValid =  targ.Equals(TARGET_CRMCOM);
					break;

				case 200:
				case 201:
				case 202:
				case 203:
				case 210:
				case 220:
				case 230:
					isValid =  targ.Equals(TARGET_SLX);
					break;


				case 1400: 
				case 1410: 

					// Six different target strings all permit IDs 1400 and 1410.
					isValid = targ.Equals(TARGET_GM56EDU) || targ.Equals(TARGET_GM56SU) || targ.Equals(TARGET_GM7EDU) || targ.Equals(TARGET_GM7SU)  || targ.Equals(TARGET_GM7_PE_EDU) || targ.Equals(TARGET_GM7_PE_SU);
					break;

				case 1110:
					isValid =  targ.Equals(TARGET_ACT);
					break;

				case 1420:
				case 1425:
				case 1426:
				case 1428:
					isValid =  targ.Equals(TARGET_DYN);
					break;

				case 1435:
					isValid = targ.Equals(TARGET_SFDC);
					break;

				case 1470:
					isValid = targ.Equals(TARGET_HUBSPOT);
					break;

				case 300:
					isValid =  targ.Equals(TARGET_CDM);
					break;

				default:
					break;
			}

			return isValid;
		}

		/// <summary>
		/// Lists the connector IDs allowed for the license target, matching the target without
		/// regard to case. A target that matches none returns null rather than an empty array, so
		/// callers must check for null.
		/// </summary>
		public int[] getAllowedConTypes() {

			int [] list = null;

			if (getTarget().Equals(IPLicenseMgr.TARGET_HEAT, StringComparison.OrdinalIgnoreCase) ) {
				int [] allowedList = {100, 110};
				list = allowedList;

			}
			else
				if (getTarget().Equals(IPLicenseMgr.TARGET_CRM, StringComparison.OrdinalIgnoreCase) ) {

				int [] allowedList = {1200, 
										 1220, 
										 1250,
										 1205,
										 1206};
				list = allowedList;

			}
			else
				if (getTarget().Equals(IPLicenseMgr.TARGET_CRMCOM, StringComparison.OrdinalIgnoreCase) ) {

				int [] allowedList = {1240, 
										 1210};
				list = allowedList;

			}
			else
				if (getTarget().Equals(IPLicenseMgr.TARGET_GM56EDU, StringComparison.OrdinalIgnoreCase) 
				|| getTarget().Equals(IPLicenseMgr.TARGET_GM56SU, StringComparison.OrdinalIgnoreCase) 
				|| getTarget().Equals(IPLicenseMgr.TARGET_GM7_PE_EDU, StringComparison.OrdinalIgnoreCase) 
				|| getTarget().Equals(IPLicenseMgr.TARGET_GM7_PE_SU, StringComparison.OrdinalIgnoreCase) 
				|| getTarget().Equals(IPLicenseMgr.TARGET_GM7EDU, StringComparison.OrdinalIgnoreCase) 
				|| getTarget().Equals(IPLicenseMgr.TARGET_GM7SU, StringComparison.OrdinalIgnoreCase) ) {
				int [] allowedList = {1400, 1410};
				list = allowedList;
			}
			else
				if (getTarget().Equals(IPLicenseMgr.TARGET_ACT, StringComparison.OrdinalIgnoreCase) ) {
				int [] allowedList = {1100, 1110};
				list = allowedList;
			}
			else
				if (getTarget().Equals(IPLicenseMgr.TARGET_DYN, StringComparison.OrdinalIgnoreCase) ) {
				int [] allowedList = {1420
										, 1425
										, 1426
										, 1428};
				list = allowedList;
			}
			else
				if (getTarget().Equals(IPLicenseMgr.TARGET_SFDC, StringComparison.OrdinalIgnoreCase) ) {
				int [] allowedList = {1435};
				list = allowedList;
			}
			else
				if (getTarget().Equals(IPLicenseMgr.TARGET_CDM, StringComparison.OrdinalIgnoreCase) ) {
				int [] allowedList = {300};
				list = allowedList;
			}
			else
				if (getTarget().Equals(IPLicenseMgr.TARGET_SLX, StringComparison.OrdinalIgnoreCase) ) {
				int [] allowedList = { 220, 
										 210, 
										 200, 
										 202, 
										 203,
										 201,
										 230};
				
				list = allowedList;
			}

			return list;
		}



		/// <summary>
		/// Checks rules that do not depend on a connector, in this order, and throws on the first
		/// failure: exact product name, expiry, support expiry, then a record allowance of zero.
		/// NO_REC_LIMIT (-1) passes the last check.
		/// </summary>
		public void checkLicense(){
			// now check the target source
			string nl = Environment.NewLine;
			if (dlog.IsDebugEnabled) dlog.Debug("checkLicense: " + nl + "    Type    : " + m_lic.getLicenseType() + nl + "    Edition : "	+ m_lic.getEdition()
				+ nl  + "    Key     : " + m_lic.getKeyCode() + nl + "    Expire  : " + m_lic.ValidToDate.ToString()
				+ nl  + "    Maint   : " + m_lic.getMaintainExpireDate().ToString() + nl + "    RecCnt  : " + m_lic.getMaxRecCount().ToString());

			if (!m_lic.getProduct().Equals("Inaport")) {
				throw new MVException(33530, m_lic.getProduct(), "Inaport");
			}

			if (isExpired()) {
				throw new MVException(33502, m_lic.getLicenseNumber());
			}

			if (isSAExpired()) {
				throw new MVException(33504, m_lic.getLicenseNumber());
			}

			if (getMaxRecCount() == 0) {
				throw new MVException(33508);
			}

		}

		// this one checks to see if the connector is valid
		public void checkLicense(com.peltatec.inaport.db.connectors.ConnectorBase con){

			// The general rules run first, so an expired license reports expiry even when the
			// connector would also fail.
			checkLicense();

			if (!isValidConnector(con)) {
				throw new MVException(33520);
			}


			try {
				// Evaluation licenses and TARGET_CDM licenses skip the connector's own key check;
				// all others pass the key code to the connector, which may throw.
				if (!isLicEval() && (m_lic.getTarget().Equals(IPLicenseMgr.TARGET_CDM) == false))  con.validateLicEntry(m_lic.getKeyCode());
			}catch (com.peltatec.inaport.exceptions.MVException me) {
				throw me;
			}

			catch (Exception e) {
				// Anything that is not already an MVException is wrapped with the built message,
				// so callers only ever see MVException from this method.
				string msg = com.peltatec.utils.Logging.BuildExceptionMsg(e);
				throw new com.peltatec.inaport.exceptions.MVException(33536, msg);


			}

		} 

	}
}

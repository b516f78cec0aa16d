using System.Xml.Serialization;

namespace SageCRMWS_V2 {

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
	public partial class person : ewarebase {

		private ewarebaselist addressField;

		private ewarebaselist emailField;

		private ewarebaselist phoneField;

		private int accountidField;

		private bool accountidFieldSpecified;

		private int channelidField;

		private bool channelidFieldSpecified;

		private int companyidField;

		private bool companyidFieldSpecified;

		private System.DateTime conflictresdateField;

		private bool conflictresdateFieldSpecified;

		private int createdbyField;

		private bool createdbyFieldSpecified;

		private System.DateTime createddateField;

		private bool createddateFieldSpecified;

		private string departmentField;

		private string emailaddressField;

		private string faxareacodeField;

		private string faxcountrycodeField;

		private string faxnumberField;

		private string firstnameField;

		private string genderField;

		private string intforeignidField;

		private int intidField;

		private bool intidFieldSpecified;

		private System.DateTime intlastsyncdateField;

		private bool intlastsyncdateFieldSpecified;

		private string lastnameField;

		private string librarydirField;

		private string mailrestrictionField;

		private string middlenameField;

		private int personidField;

		private bool personidFieldSpecified;

		private string phoneareacodeField;

		private string phonecountrycodeField;

		private string phonenumberField;

		private int primaryaddressidField;

		private bool primaryaddressidFieldSpecified;

		private int primaryuseridField;

		private bool primaryuseridFieldSpecified;

		private string promoteField;

		private string salutationField;

		private string secterrField;

		private int segmentidField;

		private bool segmentidFieldSpecified;

		private string sourceField;

		private string statusField;

		private string suffixField;

		private string territoryField;

		private System.DateTime timestampField;

		private bool timestampFieldSpecified;

		private string titleField;

		private string titlecodeField;

		private int updatedbyField;

		private bool updatedbyFieldSpecified;

		private System.DateTime updateddateField;

		private bool updateddateFieldSpecified;

		private System.DateTime uploaddateField;

		private bool uploaddateFieldSpecified;

		private string websiteField;

		private int workflowidField;

		private bool workflowidFieldSpecified;

		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public ewarebaselist address {
			get {
				return this.addressField;
			}
			set {
				this.addressField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public ewarebaselist email {
			get {
				return this.emailField;
			}
			set {
				this.emailField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public ewarebaselist phone {
			get {
				return this.phoneField;
			}
			set {
				this.phoneField = value;
			}
		}

		public int accountid {
			get {
				return this.accountidField;
			}
			set {
				this.accountidField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool accountidSpecified {
			get {
				return this.accountidFieldSpecified;
			}
			set {
				this.accountidFieldSpecified = value;
			}
		}

		public int channelid {
			get {
				return this.channelidField;
			}
			set {
				this.channelidField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool channelidSpecified {
			get {
				return this.channelidFieldSpecified;
			}
			set {
				this.channelidFieldSpecified = value;
			}
		}

		public int companyid {
			get {
				return this.companyidField;
			}
			set {
				this.companyidField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool companyidSpecified {
			get {
				return this.companyidFieldSpecified;
			}
			set {
				this.companyidFieldSpecified = value;
			}
		}

		public System.DateTime conflictresdate {
			get {
				return this.conflictresdateField;
			}
			set {
				this.conflictresdateField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool conflictresdateSpecified {
			get {
				return this.conflictresdateFieldSpecified;
			}
			set {
				this.conflictresdateFieldSpecified = value;
			}
		}

		public int createdby {
			get {
				return this.createdbyField;
			}
			set {
				this.createdbyField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool createdbySpecified {
			get {
				return this.createdbyFieldSpecified;
			}
			set {
				this.createdbyFieldSpecified = value;
			}
		}

		public System.DateTime createddate {
			get {
				return this.createddateField;
			}
			set {
				this.createddateField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool createddateSpecified {
			get {
				return this.createddateFieldSpecified;
			}
			set {
				this.createddateFieldSpecified = value;
			}
		}

		public string department {
			get {
				return this.departmentField;
			}
			set {
				this.departmentField = value;
			}
		}

		public string emailaddress {
			get {
				return this.emailaddressField;
			}
			set {
				this.emailaddressField = value;
			}
		}

		public string faxareacode {
			get {
				return this.faxareacodeField;
			}
			set {
				this.faxareacodeField = value;
			}
		}

		public string faxcountrycode {
			get {
				return this.faxcountrycodeField;
			}
			set {
				this.faxcountrycodeField = value;
			}
		}

		public string faxnumber {
			get {
				return this.faxnumberField;
			}
			set {
				this.faxnumberField = value;
			}
		}

		public string firstname {
			get {
				return this.firstnameField;
			}
			set {
				this.firstnameField = value;
			}
		}

		public string gender {
			get {
				return this.genderField;
			}
			set {
				this.genderField = value;
			}
		}

		public string intforeignid {
			get {
				return this.intforeignidField;
			}
			set {
				this.intforeignidField = value;
			}
		}

		public int intid {
			get {
				return this.intidField;
			}
			set {
				this.intidField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool intidSpecified {
			get {
				return this.intidFieldSpecified;
			}
			set {
				this.intidFieldSpecified = value;
			}
		}

		public System.DateTime intlastsyncdate {
			get {
				return this.intlastsyncdateField;
			}
			set {
				this.intlastsyncdateField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool intlastsyncdateSpecified {
			get {
				return this.intlastsyncdateFieldSpecified;
			}
			set {
				this.intlastsyncdateFieldSpecified = value;
			}
		}

		public string lastname {
			get {
				return this.lastnameField;
			}
			set {
				this.lastnameField = value;
			}
		}

		public string librarydir {
			get {
				return this.librarydirField;
			}
			set {
				this.librarydirField = value;
			}
		}

		public string mailrestriction {
			get {
				return this.mailrestrictionField;
			}
			set {
				this.mailrestrictionField = value;
			}
		}

		public string middlename {
			get {
				return this.middlenameField;
			}
			set {
				this.middlenameField = value;
			}
		}

		public int personid {
			get {
				return this.personidField;
			}
			set {
				this.personidField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool personidSpecified {
			get {
				return this.personidFieldSpecified;
			}
			set {
				this.personidFieldSpecified = value;
			}
		}

		public string phoneareacode {
			get {
				return this.phoneareacodeField;
			}
			set {
				this.phoneareacodeField = value;
			}
		}

		public string phonecountrycode {
			get {
				return this.phonecountrycodeField;
			}
			set {
				this.phonecountrycodeField = value;
			}
		}

		public string phonenumber {
			get {
				return this.phonenumberField;
			}
			set {
				this.phonenumberField = value;
			}
		}

		public int primaryaddressid {
			get {
				return this.primaryaddressidField;
			}
			set {
				this.primaryaddressidField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool primaryaddressidSpecified {
			get {
				return this.primaryaddressidFieldSpecified;
			}
			set {
				this.primaryaddressidFieldSpecified = value;
			}
		}

		public int primaryuserid {
			get {
				return this.primaryuseridField;
			}
			set {
				this.primaryuseridField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool primaryuseridSpecified {
			get {
				return this.primaryuseridFieldSpecified;
			}
			set {
				this.primaryuseridFieldSpecified = value;
			}
		}

		public string promote {
			get {
				return this.promoteField;
			}
			set {
				this.promoteField = value;
			}
		}

		public string salutation {
			get {
				return this.salutationField;
			}
			set {
				this.salutationField = value;
			}
		}

		public string secterr {
			get {
				return this.secterrField;
			}
			set {
				this.secterrField = value;
			}
		}

		public int segmentid {
			get {
				return this.segmentidField;
			}
			set {
				this.segmentidField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool segmentidSpecified {
			get {
				return this.segmentidFieldSpecified;
			}
			set {
				this.segmentidFieldSpecified = value;
			}
		}

		public string source {
			get {
				return this.sourceField;
			}
			set {
				this.sourceField = value;
			}
		}

		public string status {
			get {
				return this.statusField;
			}
			set {
				this.statusField = value;
			}
		}

		public string suffix {
			get {
				return this.suffixField;
			}
			set {
				this.suffixField = value;
			}
		}

		public string territory {
			get {
				return this.territoryField;
			}
			set {
				this.territoryField = value;
			}
		}

		public System.DateTime timestamp {
			get {
				return this.timestampField;
			}
			set {
				this.timestampField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool timestampSpecified {
			get {
				return this.timestampFieldSpecified;
			}
			set {
				this.timestampFieldSpecified = value;
			}
		}

		public string title {
			get {
				return this.titleField;
			}
			set {
				this.titleField = value;
			}
		}

		public string titlecode {
			get {
				return this.titlecodeField;
			}
			set {
				this.titlecodeField = value;
			}
		}

		public int updatedby {
			get {
				return this.updatedbyField;
			}
			set {
				this.updatedbyField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool updatedbySpecified {
			get {
				return this.updatedbyFieldSpecified;
			}
			set {
				this.updatedbyFieldSpecified = value;
			}
		}

		public System.DateTime updateddate {
			get {
				return this.updateddateField;
			}
			set {
				this.updateddateField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool updateddateSpecified {
			get {
				return this.updateddateFieldSpecified;
			}
			set {
				this.updateddateFieldSpecified = value;
			}
		}

		public System.DateTime uploaddate {
			get {
				return this.uploaddateField;
			}
			set {
				this.uploaddateField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool uploaddateSpecified {
			get {
				return this.uploaddateFieldSpecified;
			}
			set {
				this.uploaddateFieldSpecified = value;
			}
		}

		public string website {
			get {
				return this.websiteField;
			}
			set {
				this.websiteField = value;
			}
		}

		public int workflowid {
			get {
				return this.workflowidField;
			}
			set {
				this.workflowidField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool workflowidSpecified {
			get {
				return this.workflowidFieldSpecified;
			}
			set {
				this.workflowidFieldSpecified = value;
			}
		}
	}
}

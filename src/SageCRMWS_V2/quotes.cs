using System.Xml.Serialization;

namespace SageCRMWS_V2 {

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
	public partial class quotes : ewarebase {
		private ewarebaselist quoteitemsField;

		private int orderquoteidField;

		private bool orderquoteidFieldSpecified;

		private int createdbyField;

		private bool createdbyFieldSpecified;

		private System.DateTime createddateField;

		private bool createddateFieldSpecified;

		private int updatedbyField;

		private bool updatedbyFieldSpecified;

		private System.DateTime updateddateField;

		private bool updateddateFieldSpecified;

		private System.DateTime timestampField;

		private bool timestampFieldSpecified;

		private int workflowidField;

		private bool workflowidFieldSpecified;

		private string secterrField;

		private int associatedidField;

		private bool associatedidFieldSpecified;

		private int contactidField;

		private bool contactidFieldSpecified;

		private double discountamtField;

		private bool discountamtFieldSpecified;

		private double discountpcField;

		private bool discountpcFieldSpecified;

		private string discounttypeField;

		private System.DateTime expiredeliveryField;

		private bool expiredeliveryFieldSpecified;

		private double grossamtField;

		private bool grossamtFieldSpecified;

		private int isquoteField;

		private bool isquoteFieldSpecified;

		private double lineitemdiscField;

		private bool lineitemdiscFieldSpecified;

		private double nettamtField;

		private bool nettamtFieldSpecified;

		private System.DateTime openedField;

		private bool openedFieldSpecified;

		private int opportunityidField;

		private bool opportunityidFieldSpecified;

		private string porefField;

		private string referenceField;

		private string descriptionField;

		private string shipmethodField;

		private string statusField;

		private string shipaddressField;

		private string billaddressField;

		private string currencyField;

		private double nodiscamtField;

		private bool nodiscamtFieldSpecified;

		private string rollupField;

		private string pricinglistidField;

		private string intforeignidField;

		private int intidField;

		private bool intidFieldSpecified;

		private System.DateTime intlastsyncdateField;

		private bool intlastsyncdateFieldSpecified;

		private string consigneeField;

		private string salesreprField;

		private string taxrateField;

		private string paytermsField;

		private string donotrepriceField;

		private string synchstatusField;

		private string promoteField;

		private int tax_cidField;

		private bool tax_cidFieldSpecified;

		private double taxField;

		private bool taxFieldSpecified;

		private string repricingstatusField;

		private string synchmessageField;

		private string repricenotifyField;

		private System.DateTime conflictresdateField;

		private bool conflictresdateFieldSpecified;

		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public ewarebaselist quoteitems {
			get {
				return this.quoteitemsField;
			}
			set {
				this.quoteitemsField = value;
			}
		}

		public int orderquoteid {
			get {
				return this.orderquoteidField;
			}
			set {
				this.orderquoteidField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool orderquoteidSpecified {
			get {
				return this.orderquoteidFieldSpecified;
			}
			set {
				this.orderquoteidFieldSpecified = value;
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

		public string secterr {
			get {
				return this.secterrField;
			}
			set {
				this.secterrField = value;
			}
		}

		public int associatedid {
			get {
				return this.associatedidField;
			}
			set {
				this.associatedidField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool associatedidSpecified {
			get {
				return this.associatedidFieldSpecified;
			}
			set {
				this.associatedidFieldSpecified = value;
			}
		}

		public int contactid {
			get {
				return this.contactidField;
			}
			set {
				this.contactidField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool contactidSpecified {
			get {
				return this.contactidFieldSpecified;
			}
			set {
				this.contactidFieldSpecified = value;
			}
		}

		public double discountamt {
			get {
				return this.discountamtField;
			}
			set {
				this.discountamtField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool discountamtSpecified {
			get {
				return this.discountamtFieldSpecified;
			}
			set {
				this.discountamtFieldSpecified = value;
			}
		}

		public double discountpc {
			get {
				return this.discountpcField;
			}
			set {
				this.discountpcField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool discountpcSpecified {
			get {
				return this.discountpcFieldSpecified;
			}
			set {
				this.discountpcFieldSpecified = value;
			}
		}

		public string discounttype {
			get {
				return this.discounttypeField;
			}
			set {
				this.discounttypeField = value;
			}
		}

		public System.DateTime expiredelivery {
			get {
				return this.expiredeliveryField;
			}
			set {
				this.expiredeliveryField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool expiredeliverySpecified {
			get {
				return this.expiredeliveryFieldSpecified;
			}
			set {
				this.expiredeliveryFieldSpecified = value;
			}
		}

		public double grossamt {
			get {
				return this.grossamtField;
			}
			set {
				this.grossamtField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool grossamtSpecified {
			get {
				return this.grossamtFieldSpecified;
			}
			set {
				this.grossamtFieldSpecified = value;
			}
		}

		public int isquote {
			get {
				return this.isquoteField;
			}
			set {
				this.isquoteField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool isquoteSpecified {
			get {
				return this.isquoteFieldSpecified;
			}
			set {
				this.isquoteFieldSpecified = value;
			}
		}

		public double lineitemdisc {
			get {
				return this.lineitemdiscField;
			}
			set {
				this.lineitemdiscField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool lineitemdiscSpecified {
			get {
				return this.lineitemdiscFieldSpecified;
			}
			set {
				this.lineitemdiscFieldSpecified = value;
			}
		}

		public double nettamt {
			get {
				return this.nettamtField;
			}
			set {
				this.nettamtField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool nettamtSpecified {
			get {
				return this.nettamtFieldSpecified;
			}
			set {
				this.nettamtFieldSpecified = value;
			}
		}

		public System.DateTime opened {
			get {
				return this.openedField;
			}
			set {
				this.openedField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool openedSpecified {
			get {
				return this.openedFieldSpecified;
			}
			set {
				this.openedFieldSpecified = value;
			}
		}

		public int opportunityid {
			get {
				return this.opportunityidField;
			}
			set {
				this.opportunityidField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool opportunityidSpecified {
			get {
				return this.opportunityidFieldSpecified;
			}
			set {
				this.opportunityidFieldSpecified = value;
			}
		}

		public string poref {
			get {
				return this.porefField;
			}
			set {
				this.porefField = value;
			}
		}

		public string reference {
			get {
				return this.referenceField;
			}
			set {
				this.referenceField = value;
			}
		}

		public string description {
			get {
				return this.descriptionField;
			}
			set {
				this.descriptionField = value;
			}
		}

		public string shipmethod {
			get {
				return this.shipmethodField;
			}
			set {
				this.shipmethodField = value;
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

		public string shipaddress {
			get {
				return this.shipaddressField;
			}
			set {
				this.shipaddressField = value;
			}
		}

		public string billaddress {
			get {
				return this.billaddressField;
			}
			set {
				this.billaddressField = value;
			}
		}

		public string currency {
			get {
				return this.currencyField;
			}
			set {
				this.currencyField = value;
			}
		}

		public double nodiscamt {
			get {
				return this.nodiscamtField;
			}
			set {
				this.nodiscamtField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool nodiscamtSpecified {
			get {
				return this.nodiscamtFieldSpecified;
			}
			set {
				this.nodiscamtFieldSpecified = value;
			}
		}

		public string rollup {
			get {
				return this.rollupField;
			}
			set {
				this.rollupField = value;
			}
		}

		public string pricinglistid {
			get {
				return this.pricinglistidField;
			}
			set {
				this.pricinglistidField = value;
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

		public string consignee {
			get {
				return this.consigneeField;
			}
			set {
				this.consigneeField = value;
			}
		}

		public string salesrepr {
			get {
				return this.salesreprField;
			}
			set {
				this.salesreprField = value;
			}
		}

		public string taxrate {
			get {
				return this.taxrateField;
			}
			set {
				this.taxrateField = value;
			}
		}

		public string payterms {
			get {
				return this.paytermsField;
			}
			set {
				this.paytermsField = value;
			}
		}

		public string donotreprice {
			get {
				return this.donotrepriceField;
			}
			set {
				this.donotrepriceField = value;
			}
		}

		public string synchstatus {
			get {
				return this.synchstatusField;
			}
			set {
				this.synchstatusField = value;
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

		public int tax_cid {
			get {
				return this.tax_cidField;
			}
			set {
				this.tax_cidField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool tax_cidSpecified {
			get {
				return this.tax_cidFieldSpecified;
			}
			set {
				this.tax_cidFieldSpecified = value;
			}
		}

		public double tax {
			get {
				return this.taxField;
			}
			set {
				this.taxField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool taxSpecified {
			get {
				return this.taxFieldSpecified;
			}
			set {
				this.taxFieldSpecified = value;
			}
		}

		public string repricingstatus {
			get {
				return this.repricingstatusField;
			}
			set {
				this.repricingstatusField = value;
			}
		}

		public string synchmessage {
			get {
				return this.synchmessageField;
			}
			set {
				this.synchmessageField = value;
			}
		}

		public string repricenotify {
			get {
				return this.repricenotifyField;
			}
			set {
				this.repricenotifyField = value;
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
	}

}

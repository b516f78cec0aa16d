namespace SageCRMWS_V2 {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class orders : ewarebase {
        
        private ewarebaselist orderitemsField;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ewarebaselist orderitems {
            get {
                return this.orderitemsField;
            }
            set {
                this.orderitemsField = value;
            }
        }
        
        /// <remarks/>
        public int orderquoteid {
            get {
                return this.orderquoteidField;
            }
            set {
                this.orderquoteidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool orderquoteidSpecified {
            get {
                return this.orderquoteidFieldSpecified;
            }
            set {
                this.orderquoteidFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int createdby {
            get {
                return this.createdbyField;
            }
            set {
                this.createdbyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool createdbySpecified {
            get {
                return this.createdbyFieldSpecified;
            }
            set {
                this.createdbyFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime createddate {
            get {
                return this.createddateField;
            }
            set {
                this.createddateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool createddateSpecified {
            get {
                return this.createddateFieldSpecified;
            }
            set {
                this.createddateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int updatedby {
            get {
                return this.updatedbyField;
            }
            set {
                this.updatedbyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool updatedbySpecified {
            get {
                return this.updatedbyFieldSpecified;
            }
            set {
                this.updatedbyFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime updateddate {
            get {
                return this.updateddateField;
            }
            set {
                this.updateddateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool updateddateSpecified {
            get {
                return this.updateddateFieldSpecified;
            }
            set {
                this.updateddateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime timestamp {
            get {
                return this.timestampField;
            }
            set {
                this.timestampField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool timestampSpecified {
            get {
                return this.timestampFieldSpecified;
            }
            set {
                this.timestampFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int workflowid {
            get {
                return this.workflowidField;
            }
            set {
                this.workflowidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool workflowidSpecified {
            get {
                return this.workflowidFieldSpecified;
            }
            set {
                this.workflowidFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string secterr {
            get {
                return this.secterrField;
            }
            set {
                this.secterrField = value;
            }
        }
        
        /// <remarks/>
        public int associatedid {
            get {
                return this.associatedidField;
            }
            set {
                this.associatedidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool associatedidSpecified {
            get {
                return this.associatedidFieldSpecified;
            }
            set {
                this.associatedidFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int contactid {
            get {
                return this.contactidField;
            }
            set {
                this.contactidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool contactidSpecified {
            get {
                return this.contactidFieldSpecified;
            }
            set {
                this.contactidFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double discountamt {
            get {
                return this.discountamtField;
            }
            set {
                this.discountamtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool discountamtSpecified {
            get {
                return this.discountamtFieldSpecified;
            }
            set {
                this.discountamtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double discountpc {
            get {
                return this.discountpcField;
            }
            set {
                this.discountpcField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool discountpcSpecified {
            get {
                return this.discountpcFieldSpecified;
            }
            set {
                this.discountpcFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string discounttype {
            get {
                return this.discounttypeField;
            }
            set {
                this.discounttypeField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime expiredelivery {
            get {
                return this.expiredeliveryField;
            }
            set {
                this.expiredeliveryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool expiredeliverySpecified {
            get {
                return this.expiredeliveryFieldSpecified;
            }
            set {
                this.expiredeliveryFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double grossamt {
            get {
                return this.grossamtField;
            }
            set {
                this.grossamtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool grossamtSpecified {
            get {
                return this.grossamtFieldSpecified;
            }
            set {
                this.grossamtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int isquote {
            get {
                return this.isquoteField;
            }
            set {
                this.isquoteField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isquoteSpecified {
            get {
                return this.isquoteFieldSpecified;
            }
            set {
                this.isquoteFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double lineitemdisc {
            get {
                return this.lineitemdiscField;
            }
            set {
                this.lineitemdiscField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool lineitemdiscSpecified {
            get {
                return this.lineitemdiscFieldSpecified;
            }
            set {
                this.lineitemdiscFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double nettamt {
            get {
                return this.nettamtField;
            }
            set {
                this.nettamtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool nettamtSpecified {
            get {
                return this.nettamtFieldSpecified;
            }
            set {
                this.nettamtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime opened {
            get {
                return this.openedField;
            }
            set {
                this.openedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool openedSpecified {
            get {
                return this.openedFieldSpecified;
            }
            set {
                this.openedFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int opportunityid {
            get {
                return this.opportunityidField;
            }
            set {
                this.opportunityidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool opportunityidSpecified {
            get {
                return this.opportunityidFieldSpecified;
            }
            set {
                this.opportunityidFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string poref {
            get {
                return this.porefField;
            }
            set {
                this.porefField = value;
            }
        }
        
        /// <remarks/>
        public string reference {
            get {
                return this.referenceField;
            }
            set {
                this.referenceField = value;
            }
        }
        
        /// <remarks/>
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public string shipmethod {
            get {
                return this.shipmethodField;
            }
            set {
                this.shipmethodField = value;
            }
        }
        
        /// <remarks/>
        public string status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        /// <remarks/>
        public string shipaddress {
            get {
                return this.shipaddressField;
            }
            set {
                this.shipaddressField = value;
            }
        }
        
        /// <remarks/>
        public string billaddress {
            get {
                return this.billaddressField;
            }
            set {
                this.billaddressField = value;
            }
        }
        
        /// <remarks/>
        public string currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        /// <remarks/>
        public double nodiscamt {
            get {
                return this.nodiscamtField;
            }
            set {
                this.nodiscamtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool nodiscamtSpecified {
            get {
                return this.nodiscamtFieldSpecified;
            }
            set {
                this.nodiscamtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string rollup {
            get {
                return this.rollupField;
            }
            set {
                this.rollupField = value;
            }
        }
        
        /// <remarks/>
        public string pricinglistid {
            get {
                return this.pricinglistidField;
            }
            set {
                this.pricinglistidField = value;
            }
        }
        
        /// <remarks/>
        public string intforeignid {
            get {
                return this.intforeignidField;
            }
            set {
                this.intforeignidField = value;
            }
        }
        
        /// <remarks/>
        public int intid {
            get {
                return this.intidField;
            }
            set {
                this.intidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool intidSpecified {
            get {
                return this.intidFieldSpecified;
            }
            set {
                this.intidFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime intlastsyncdate {
            get {
                return this.intlastsyncdateField;
            }
            set {
                this.intlastsyncdateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool intlastsyncdateSpecified {
            get {
                return this.intlastsyncdateFieldSpecified;
            }
            set {
                this.intlastsyncdateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string consignee {
            get {
                return this.consigneeField;
            }
            set {
                this.consigneeField = value;
            }
        }
        
        /// <remarks/>
        public string salesrepr {
            get {
                return this.salesreprField;
            }
            set {
                this.salesreprField = value;
            }
        }
        
        /// <remarks/>
        public string taxrate {
            get {
                return this.taxrateField;
            }
            set {
                this.taxrateField = value;
            }
        }
        
        /// <remarks/>
        public string payterms {
            get {
                return this.paytermsField;
            }
            set {
                this.paytermsField = value;
            }
        }
        
        /// <remarks/>
        public string donotreprice {
            get {
                return this.donotrepriceField;
            }
            set {
                this.donotrepriceField = value;
            }
        }
        
        /// <remarks/>
        public string synchstatus {
            get {
                return this.synchstatusField;
            }
            set {
                this.synchstatusField = value;
            }
        }
        
        /// <remarks/>
        public string promote {
            get {
                return this.promoteField;
            }
            set {
                this.promoteField = value;
            }
        }
        
        /// <remarks/>
        public int tax_cid {
            get {
                return this.tax_cidField;
            }
            set {
                this.tax_cidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool tax_cidSpecified {
            get {
                return this.tax_cidFieldSpecified;
            }
            set {
                this.tax_cidFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double tax {
            get {
                return this.taxField;
            }
            set {
                this.taxField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool taxSpecified {
            get {
                return this.taxFieldSpecified;
            }
            set {
                this.taxFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string repricingstatus {
            get {
                return this.repricingstatusField;
            }
            set {
                this.repricingstatusField = value;
            }
        }
        
        /// <remarks/>
        public string synchmessage {
            get {
                return this.synchmessageField;
            }
            set {
                this.synchmessageField = value;
            }
        }
        
        /// <remarks/>
        public string repricenotify {
            get {
                return this.repricenotifyField;
            }
            set {
                this.repricenotifyField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime conflictresdate {
            get {
                return this.conflictresdateField;
            }
            set {
                this.conflictresdateField = value;
            }
        }
        
        /// <remarks/>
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
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class opportunity : ewarebase {
        
        private int opportunityidField;
        
        private bool opportunityidFieldSpecified;
        
        private int primarycompanyidField;
        
        private bool primarycompanyidFieldSpecified;
        
        private int primarypersonidField;
        
        private bool primarypersonidFieldSpecified;
        
        private int assigneduseridField;
        
        private bool assigneduseridFieldSpecified;
        
        private int channelidField;
        
        private bool channelidFieldSpecified;
        
        private string descriptionField;
        
        private string typeField;
        
        private string productField;
        
        private string sourceField;
        
        private string noteField;
        
        private string customerrefField;
        
        private System.DateTime openedField;
        
        private bool openedFieldSpecified;
        
        private System.DateTime closedField;
        
        private bool closedFieldSpecified;
        
        private string statusField;
        
        private string stageField;
        
        private double forecastField;
        
        private bool forecastFieldSpecified;
        
        private int certaintyField;
        
        private bool certaintyFieldSpecified;
        
        private string priorityField;
        
        private System.DateTime targetcloseField;
        
        private bool targetcloseFieldSpecified;
        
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
        
        private double totalField;
        
        private bool totalFieldSpecified;
        
        private System.DateTime notifytimeField;
        
        private bool notifytimeFieldSpecified;
        
        private string smssentField;
        
        private int waveitemidField;
        
        private bool waveitemidFieldSpecified;
        
        private int segmentidField;
        
        private bool segmentidFieldSpecified;
        
        private string secterrField;
        
        private int workflowidField;
        
        private bool workflowidFieldSpecified;
        
        private int leadidField;
        
        private bool leadidFieldSpecified;
        
        private int forecast_cidField;
        
        private bool forecast_cidFieldSpecified;
        
        private int total_cidField;
        
        private bool total_cidFieldSpecified;
        
        private string scenarioField;
        
        private string decisiontimeframeField;
        
        private int currencyField;
        
        private bool currencyFieldSpecified;
        
        private int totalorders_cidField;
        
        private bool totalorders_cidFieldSpecified;
        
        private double totalordersField;
        
        private bool totalordersFieldSpecified;
        
        private int totalquotes_cidField;
        
        private bool totalquotes_cidFieldSpecified;
        
        private double totalquotesField;
        
        private bool totalquotesFieldSpecified;
        
        private double nodiscamtsumField;
        
        private bool nodiscamtsumFieldSpecified;
        
        private int nodiscamtsum_cidField;
        
        private bool nodiscamtsum_cidFieldSpecified;
        
        private int primaryaccountidField;
        
        private bool primaryaccountidFieldSpecified;
        
        /// <remarks/>
        public int opportunityid {
            get {
                return this.opportunityidField;
            }
            set {
                this.opportunityidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool opportunityidSpecified {
            get {
                return this.opportunityidFieldSpecified;
            }
            set {
                this.opportunityidFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int primarycompanyid {
            get {
                return this.primarycompanyidField;
            }
            set {
                this.primarycompanyidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool primarycompanyidSpecified {
            get {
                return this.primarycompanyidFieldSpecified;
            }
            set {
                this.primarycompanyidFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int primarypersonid {
            get {
                return this.primarypersonidField;
            }
            set {
                this.primarypersonidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool primarypersonidSpecified {
            get {
                return this.primarypersonidFieldSpecified;
            }
            set {
                this.primarypersonidFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int assigneduserid {
            get {
                return this.assigneduseridField;
            }
            set {
                this.assigneduseridField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool assigneduseridSpecified {
            get {
                return this.assigneduseridFieldSpecified;
            }
            set {
                this.assigneduseridFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int channelid {
            get {
                return this.channelidField;
            }
            set {
                this.channelidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool channelidSpecified {
            get {
                return this.channelidFieldSpecified;
            }
            set {
                this.channelidFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public string type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        public string product {
            get {
                return this.productField;
            }
            set {
                this.productField = value;
            }
        }
        
        /// <remarks/>
        public string source {
            get {
                return this.sourceField;
            }
            set {
                this.sourceField = value;
            }
        }
        
        /// <remarks/>
        public string note {
            get {
                return this.noteField;
            }
            set {
                this.noteField = value;
            }
        }
        
        /// <remarks/>
        public string customerref {
            get {
                return this.customerrefField;
            }
            set {
                this.customerrefField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime opened {
            get {
                return this.openedField;
            }
            set {
                this.openedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool openedSpecified {
            get {
                return this.openedFieldSpecified;
            }
            set {
                this.openedFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime closed {
            get {
                return this.closedField;
            }
            set {
                this.closedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool closedSpecified {
            get {
                return this.closedFieldSpecified;
            }
            set {
                this.closedFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        /// <remarks/>
        public string stage {
            get {
                return this.stageField;
            }
            set {
                this.stageField = value;
            }
        }
        
        /// <remarks/>
        public double forecast {
            get {
                return this.forecastField;
            }
            set {
                this.forecastField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool forecastSpecified {
            get {
                return this.forecastFieldSpecified;
            }
            set {
                this.forecastFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int certainty {
            get {
                return this.certaintyField;
            }
            set {
                this.certaintyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool certaintySpecified {
            get {
                return this.certaintyFieldSpecified;
            }
            set {
                this.certaintyFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime targetclose {
            get {
                return this.targetcloseField;
            }
            set {
                this.targetcloseField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool targetcloseSpecified {
            get {
                return this.targetcloseFieldSpecified;
            }
            set {
                this.targetcloseFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int createdby {
            get {
                return this.createdbyField;
            }
            set {
                this.createdbyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool createdbySpecified {
            get {
                return this.createdbyFieldSpecified;
            }
            set {
                this.createdbyFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime createddate {
            get {
                return this.createddateField;
            }
            set {
                this.createddateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool createddateSpecified {
            get {
                return this.createddateFieldSpecified;
            }
            set {
                this.createddateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int updatedby {
            get {
                return this.updatedbyField;
            }
            set {
                this.updatedbyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool updatedbySpecified {
            get {
                return this.updatedbyFieldSpecified;
            }
            set {
                this.updatedbyFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime updateddate {
            get {
                return this.updateddateField;
            }
            set {
                this.updateddateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool updateddateSpecified {
            get {
                return this.updateddateFieldSpecified;
            }
            set {
                this.updateddateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime timestamp {
            get {
                return this.timestampField;
            }
            set {
                this.timestampField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool timestampSpecified {
            get {
                return this.timestampFieldSpecified;
            }
            set {
                this.timestampFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double total {
            get {
                return this.totalField;
            }
            set {
                this.totalField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool totalSpecified {
            get {
                return this.totalFieldSpecified;
            }
            set {
                this.totalFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime notifytime {
            get {
                return this.notifytimeField;
            }
            set {
                this.notifytimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool notifytimeSpecified {
            get {
                return this.notifytimeFieldSpecified;
            }
            set {
                this.notifytimeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string smssent {
            get {
                return this.smssentField;
            }
            set {
                this.smssentField = value;
            }
        }
        
        /// <remarks/>
        public int waveitemid {
            get {
                return this.waveitemidField;
            }
            set {
                this.waveitemidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool waveitemidSpecified {
            get {
                return this.waveitemidFieldSpecified;
            }
            set {
                this.waveitemidFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int segmentid {
            get {
                return this.segmentidField;
            }
            set {
                this.segmentidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool segmentidSpecified {
            get {
                return this.segmentidFieldSpecified;
            }
            set {
                this.segmentidFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string secterr {
            get {
                return this.secterrField;
            }
            set {
                this.secterrField = value;
            }
        }
        
        /// <remarks/>
        public int workflowid {
            get {
                return this.workflowidField;
            }
            set {
                this.workflowidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool workflowidSpecified {
            get {
                return this.workflowidFieldSpecified;
            }
            set {
                this.workflowidFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int leadid {
            get {
                return this.leadidField;
            }
            set {
                this.leadidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool leadidSpecified {
            get {
                return this.leadidFieldSpecified;
            }
            set {
                this.leadidFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int forecast_cid {
            get {
                return this.forecast_cidField;
            }
            set {
                this.forecast_cidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool forecast_cidSpecified {
            get {
                return this.forecast_cidFieldSpecified;
            }
            set {
                this.forecast_cidFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int total_cid {
            get {
                return this.total_cidField;
            }
            set {
                this.total_cidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool total_cidSpecified {
            get {
                return this.total_cidFieldSpecified;
            }
            set {
                this.total_cidFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string scenario {
            get {
                return this.scenarioField;
            }
            set {
                this.scenarioField = value;
            }
        }
        
        /// <remarks/>
        public string decisiontimeframe {
            get {
                return this.decisiontimeframeField;
            }
            set {
                this.decisiontimeframeField = value;
            }
        }
        
        /// <remarks/>
        public int currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool currencySpecified {
            get {
                return this.currencyFieldSpecified;
            }
            set {
                this.currencyFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int totalorders_cid {
            get {
                return this.totalorders_cidField;
            }
            set {
                this.totalorders_cidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool totalorders_cidSpecified {
            get {
                return this.totalorders_cidFieldSpecified;
            }
            set {
                this.totalorders_cidFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double totalorders {
            get {
                return this.totalordersField;
            }
            set {
                this.totalordersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool totalordersSpecified {
            get {
                return this.totalordersFieldSpecified;
            }
            set {
                this.totalordersFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int totalquotes_cid {
            get {
                return this.totalquotes_cidField;
            }
            set {
                this.totalquotes_cidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool totalquotes_cidSpecified {
            get {
                return this.totalquotes_cidFieldSpecified;
            }
            set {
                this.totalquotes_cidFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double totalquotes {
            get {
                return this.totalquotesField;
            }
            set {
                this.totalquotesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool totalquotesSpecified {
            get {
                return this.totalquotesFieldSpecified;
            }
            set {
                this.totalquotesFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double nodiscamtsum {
            get {
                return this.nodiscamtsumField;
            }
            set {
                this.nodiscamtsumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool nodiscamtsumSpecified {
            get {
                return this.nodiscamtsumFieldSpecified;
            }
            set {
                this.nodiscamtsumFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int nodiscamtsum_cid {
            get {
                return this.nodiscamtsum_cidField;
            }
            set {
                this.nodiscamtsum_cidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool nodiscamtsum_cidSpecified {
            get {
                return this.nodiscamtsum_cidFieldSpecified;
            }
            set {
                this.nodiscamtsum_cidFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int primaryaccountid {
            get {
                return this.primaryaccountidField;
            }
            set {
                this.primaryaccountidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool primaryaccountidSpecified {
            get {
                return this.primaryaccountidFieldSpecified;
            }
            set {
                this.primaryaccountidFieldSpecified = value;
            }
        }
    }
}

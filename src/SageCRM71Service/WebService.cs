namespace SageCRM71Service
{
	using System.Web.Services;
	using System.Web.Services.Protocols;
	using System.Xml.Serialization;

	/// <summary>
	/// The Sage CRM web service (document/literal, namespace http://tempuri.org/type): logon gives
	/// the session id that every later call sends in the SessionHeader.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.2556.0")]
	[System.ComponentModel.DesignerCategory("code")]
	[WebServiceBinding(Name = "WebServiceSoap", Namespace = "http://tempuri.org/type")]
	public partial class WebService : SoapHttpClientProtocol
	{
		public SessionHeader SessionHeaderValue;

		private const string NS = "http://tempuri.org/type";

		[SoapDocumentMethod(NS + "/logon", RequestNamespace = NS, ResponseNamespace = NS, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		[return: XmlElement("result")]
		public logonresult logon(string username, string password)
		{
			return (logonresult)this.Invoke("logon", new object[] { username, password })[0];
		}

		[SoapHeader("SessionHeaderValue")]
		[SoapDocumentMethod(NS + "/logoff", RequestNamespace = NS, ResponseNamespace = NS, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		[return: XmlElement("result")]
		public logoffresult logoff(string sessionId)
		{
			return (logoffresult)this.Invoke("logoff", new object[] { sessionId })[0];
		}

		[SoapHeader("SessionHeaderValue")]
		[SoapDocumentMethod(NS + "/queryrecord", RequestNamespace = NS, ResponseNamespace = NS, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		[return: XmlElement("result")]
		public queryrecordresult queryrecord(string fieldlist, string queryString, string entityname, string orderby)
		{
			return (queryrecordresult)this.Invoke("queryrecord", new object[] { fieldlist, queryString, entityname, orderby })[0];
		}

		[SoapHeader("SessionHeaderValue")]
		[SoapDocumentMethod(NS + "/addrecord", RequestNamespace = NS, ResponseNamespace = NS, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		[return: XmlElement("result")]
		public addrecordresult addrecord(string entityname, [XmlElement("records")] crmrecord[] records)
		{
			return (addrecordresult)this.Invoke("addrecord", new object[] { entityname, records })[0];
		}

		[SoapHeader("SessionHeaderValue")]
		[SoapDocumentMethod(NS + "/updaterecord", RequestNamespace = NS, ResponseNamespace = NS, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		[return: XmlElement("result")]
		public updaterecordresult updaterecord(string entityname, [XmlElement("records")] crmrecord[] records)
		{
			return (updaterecordresult)this.Invoke("updaterecord", new object[] { entityname, records })[0];
		}

		[SoapHeader("SessionHeaderValue")]
		[SoapDocumentMethod(NS + "/getmetadata", RequestNamespace = NS, ResponseNamespace = NS, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		[return: XmlElement("result")]
		public getmetadataresult getmetadata(string entityname)
		{
			return (getmetadataresult)this.Invoke("getmetadata", new object[] { entityname })[0];
		}

		[SoapHeader("SessionHeaderValue")]
		[SoapDocumentMethod(NS + "/addresource", RequestNamespace = NS, ResponseNamespace = NS, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		[return: XmlElement("result")]
		public addresourceresult addresource(string filename, string filepath, string libraryid, [XmlElement(DataType = "base64Binary")] byte[] content)
		{
			return (addresourceresult)this.Invoke("addresource", new object[] { filename, filepath, libraryid, content })[0];
		}
	}

	[XmlType(Namespace = "http://tempuri.org/type")]
	[XmlRoot(Namespace = "http://tempuri.org/type", IsNullable = false)]
	public partial class SessionHeader : SoapHeader
	{
		public string sessionId;
	}

	/// <summary>A row of an entity: its fields by name.</summary>
	[XmlType(Namespace = "http://tempuri.org/type")]
	public partial class crmrecord
	{
		public string entityname;
		[XmlElement("records")]
		public recordfield[] records;
	}

	/// <summary>A field of a crmrecord, or (getmetadata) a field of an entity with its type.</summary>
	[XmlType(Namespace = "http://tempuri.org/type")]
	public partial class recordfield
	{
		public string name;
		public string value;
		public crmrecordtype type;
	}

	[XmlType(Namespace = "http://tempuri.org/type")]
	public partial class logonresult
	{
		public string sessionid;
	}

	[XmlType(Namespace = "http://tempuri.org/type")]
	public partial class logoffresult
	{
		public bool success;
	}

	[XmlType(Namespace = "http://tempuri.org/type")]
	public partial class queryrecordresult
	{
		[XmlElement("records")]
		public crmrecord[] records;
	}

	/// <summary>The rows added, each with the id the CRM gave it.</summary>
	[XmlType(Namespace = "http://tempuri.org/type")]
	public partial class addrecordresult
	{
		[XmlElement("records")]
		public crmrecord[] records;
	}

	[XmlType(Namespace = "http://tempuri.org/type")]
	public partial class updaterecordresult
	{
		public bool updatesuccess;
	}

	[XmlType(Namespace = "http://tempuri.org/type")]
	public partial class getmetadataresult
	{
		[XmlElement("records")]
		public recordfield[] records;
	}

	[XmlType(Namespace = "http://tempuri.org/type")]
	public partial class addresourceresult
	{
		public bool success;
	}
}

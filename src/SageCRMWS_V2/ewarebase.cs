namespace SageCRMWS_V2
{
	[System.Xml.Serialization.XmlInclude(typeof(person))]
	[System.Xml.Serialization.XmlInclude(typeof(orders))]
	[System.Xml.Serialization.XmlInclude(typeof(opportunity))]
	[System.Xml.Serialization.XmlInclude(typeof(quotes))]
	[System.Serializable]
	[System.CodeDom.Compiler.GeneratedCode("System.Xml", "2.0.50727.3053")]
	[System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/type")]
	public abstract partial class ewarebase
	{
	}

	[System.Serializable]
	[System.CodeDom.Compiler.GeneratedCode("System.Xml", "2.0.50727.3053")]
	[System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/type")]
	public partial class ewarebaselist
	{
		private ewarebase[] recordsField;

		[System.Xml.Serialization.XmlElement("records")]
		public ewarebase[] records
		{
			get { return this.recordsField; }
			set { this.recordsField = value; }
		}
	}
}

namespace com.peltatec.inaport.sagecrm.cloud
{
	[System.Xml.Serialization.XmlInclude(typeof(notes))]
	[System.Xml.Serialization.XmlInclude(typeof(newproduct))]
	[System.Xml.Serialization.XmlInclude(typeof(library))]
	[System.Xml.Serialization.XmlInclude(typeof(leadprogress))]
	[System.Xml.Serialization.XmlInclude(typeof(email))]
	[System.Serializable]
	[System.CodeDom.Compiler.GeneratedCode("System.Xml", "2.0.50727.5420")]
	[System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/type")]
	public abstract partial class ewarebase
	{
	}

	[System.Serializable]
	[System.CodeDom.Compiler.GeneratedCode("System.Xml", "2.0.50727.5420")]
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

namespace SageCRMWS_V2
{
	[System.Serializable]
	[System.CodeDom.Compiler.GeneratedCode("System.Xml", "2.0.50727.3053")]
	[System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/type")]
	public enum crmrecordtype
	{
		@string = 0,
		datetime = 1,
		integer = 2,
		@decimal = 3,
		crmrecord = 4,
		multiselectfield = 5,
	}
}

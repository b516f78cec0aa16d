namespace SageCRM71Service
{
	[System.Serializable]
	[System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.7.2556.0")]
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

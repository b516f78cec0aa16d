namespace com.peltatec.inaport.sagecrm.cloud
{
	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.5420")]
	public delegate void addCompletedEventHandler(object sender, addCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.5420")]
	public delegate void addrecordCompletedEventHandler(object sender, addrecordCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.5420")]
	public delegate void addresourceCompletedEventHandler(object sender, addresourceCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.5420")]
	public delegate void altercolumnwidthCompletedEventHandler(object sender, altercolumnwidthCompletedEventArgs e);

	[System.Serializable]
	[System.CodeDom.Compiler.GeneratedCode("System.Xml", "2.0.50727.5420")]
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

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.5420")]
	public delegate void deleteCompletedEventHandler(object sender, deleteCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.5420")]
	public delegate void getallmetadataCompletedEventHandler(object sender, getallmetadataCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.5420")]
	public delegate void getdropdownvaluesCompletedEventHandler(object sender, getdropdownvaluesCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.5420")]
	public delegate void getmetadataCompletedEventHandler(object sender, getmetadataCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.5420")]
	public delegate void getversionstringCompletedEventHandler(object sender, getversionstringCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.5420")]
	public delegate void logoffCompletedEventHandler(object sender, logoffCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.5420")]
	public delegate void logonCompletedEventHandler(object sender, logonCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.5420")]
	public delegate void nextCompletedEventHandler(object sender, nextCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.5420")]
	public delegate void nextqueryrecordCompletedEventHandler(object sender, nextqueryrecordCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.5420")]
	public delegate void queryCompletedEventHandler(object sender, queryCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.5420")]
	public delegate void queryentityCompletedEventHandler(object sender, queryentityCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.5420")]
	public delegate void queryidCompletedEventHandler(object sender, queryidCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.5420")]
	public delegate void queryidnodateCompletedEventHandler(object sender, queryidnodateCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.5420")]
	public delegate void queryrecordCompletedEventHandler(object sender, queryrecordCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.5420")]
	public delegate void updateCompletedEventHandler(object sender, updateCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.5420")]
	public delegate void updaterecordCompletedEventHandler(object sender, updaterecordCompletedEventArgs e);
}

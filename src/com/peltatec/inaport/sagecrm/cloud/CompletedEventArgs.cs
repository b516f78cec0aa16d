namespace com.peltatec.inaport.sagecrm.cloud
{
	/// <summary>
	/// Completion of an asynchronous call of the service (the events of Reference.cs): Result is
	/// the call's return value.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.5420")]
	public partial class crmCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
	{
		private object[] results;

		internal crmCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
			: base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public object Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return this.results[0];
			}
		}
	}

	public partial class addCompletedEventArgs : crmCompletedEventArgs
	{
		internal addCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
			: base(results, exception, cancelled, userState) { }
	}

	public partial class addrecordCompletedEventArgs : crmCompletedEventArgs
	{
		internal addrecordCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
			: base(results, exception, cancelled, userState) { }
	}

	public partial class addresourceCompletedEventArgs : crmCompletedEventArgs
	{
		internal addresourceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
			: base(results, exception, cancelled, userState) { }
	}

	public partial class altercolumnwidthCompletedEventArgs : crmCompletedEventArgs
	{
		internal altercolumnwidthCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
			: base(results, exception, cancelled, userState) { }
	}

	public partial class deleteCompletedEventArgs : crmCompletedEventArgs
	{
		internal deleteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
			: base(results, exception, cancelled, userState) { }
	}

	public partial class getallmetadataCompletedEventArgs : crmCompletedEventArgs
	{
		internal getallmetadataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
			: base(results, exception, cancelled, userState) { }
	}

	public partial class getdropdownvaluesCompletedEventArgs : crmCompletedEventArgs
	{
		internal getdropdownvaluesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
			: base(results, exception, cancelled, userState) { }
	}

	public partial class getmetadataCompletedEventArgs : crmCompletedEventArgs
	{
		internal getmetadataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
			: base(results, exception, cancelled, userState) { }
	}

	public partial class getversionstringCompletedEventArgs : crmCompletedEventArgs
	{
		internal getversionstringCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
			: base(results, exception, cancelled, userState) { }
	}

	public partial class logoffCompletedEventArgs : crmCompletedEventArgs
	{
		internal logoffCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
			: base(results, exception, cancelled, userState) { }
	}

	public partial class logonCompletedEventArgs : crmCompletedEventArgs
	{
		internal logonCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
			: base(results, exception, cancelled, userState) { }
	}

	public partial class nextCompletedEventArgs : crmCompletedEventArgs
	{
		internal nextCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
			: base(results, exception, cancelled, userState) { }
	}

	public partial class nextqueryrecordCompletedEventArgs : crmCompletedEventArgs
	{
		internal nextqueryrecordCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
			: base(results, exception, cancelled, userState) { }
	}

	public partial class queryCompletedEventArgs : crmCompletedEventArgs
	{
		internal queryCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
			: base(results, exception, cancelled, userState) { }
	}

	public partial class queryentityCompletedEventArgs : crmCompletedEventArgs
	{
		internal queryentityCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
			: base(results, exception, cancelled, userState) { }
	}

	public partial class queryidCompletedEventArgs : crmCompletedEventArgs
	{
		internal queryidCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
			: base(results, exception, cancelled, userState) { }
	}

	public partial class queryidnodateCompletedEventArgs : crmCompletedEventArgs
	{
		internal queryidnodateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
			: base(results, exception, cancelled, userState) { }
	}

	public partial class queryrecordCompletedEventArgs : crmCompletedEventArgs
	{
		internal queryrecordCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
			: base(results, exception, cancelled, userState) { }
	}

	public partial class updateCompletedEventArgs : crmCompletedEventArgs
	{
		internal updateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
			: base(results, exception, cancelled, userState) { }
	}

	public partial class updaterecordCompletedEventArgs : crmCompletedEventArgs
	{
		internal updaterecordCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
			: base(results, exception, cancelled, userState) { }
	}

}

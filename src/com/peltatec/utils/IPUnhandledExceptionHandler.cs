using System;

namespace com.peltatec.utils
{
	/// <summary>
	/// OnUnhandledException matches UnhandledExceptionEventHandler, used by
	/// AppDomain.UnhandledException.
	/// </summary>
	public class IPUnhandledExceptionHandler
	{
		private bool m_uiAllowed;

		public bool UI_Allowed
		{
			get
			{
				return m_uiAllowed;
			}
			set
			{
				m_uiAllowed = value;
			}
		}
		
		public IPUnhandledExceptionHandler(bool uiAllowed)
		{
			m_uiAllowed = uiAllowed;
		} // end constructor


		// Handle exceptions in this delegate.
		public void OnUnhandledException(object sender, UnhandledExceptionEventArgs u)
		{
			try
			{
				// Build the string representation of the exception
				string err = Logging.BuildUnhandledExceptionMsg(u);
			
				// Always write out to event log, debug file
				Logging.WriteEventLogError(err);
				Logging.getDebugLog().Fatal(err);
				Logging.getUserLog().Fatal(err);

				// The box appears only after all three logs are written.
				if(m_uiAllowed)
				{
					System.Windows.Forms.MessageBox.Show(err, 
														 "Unhandled Exception", 
														 System.Windows.Forms.MessageBoxButtons.OK, 
														 System.Windows.Forms.MessageBoxIcon.Error);
				} // end if the UI is allowed to be presented
			} // end try
			catch(Exception e)
			{
				// A failure while handling is dropped, and the handler returns normally.
				System.String s = e.Message;
			} // end catch
		} // end OnUnhandledException method
	} // end IPUnhandledExceptionHandler class
}

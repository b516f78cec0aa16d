using System;
using System.Threading;
using System.Windows.Forms;

namespace com.peltatec.utils
{
	/// <summary>
	/// OnThreadException matches ThreadExceptionEventHandler, the Windows Forms event for
	/// exceptions on UI threads.
	/// </summary>
	public class IPThreadExceptionHandler
	{
		// If the UI is allowed then the handlers should show
		// UI elements like popup message boxes; otherwise these
		// UI logic is not allowed and the related output just
		// goes to log files.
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

		public IPThreadExceptionHandler(bool uiAllowed)
		{
			m_uiAllowed = uiAllowed;
		} // end constructor


		// Handle exceptions in this delegate
		public void OnThreadException(object sender, ThreadExceptionEventArgs t)
		{
			// The try keeps a failure while logging or showing the box from escaping the handler.
			try
			{
				// Build the string representation of the exception
				string err = Logging.BuildThreadExceptionMsg(t);
			
				// Always write out to event log, debug file
				Logging.WriteEventLogError(err);
				Logging.getDebugLog().Fatal(err);
				Logging.getUserLog().Fatal(err);

				// Only call attention to the problem if the UI is allowed.
				if(m_uiAllowed)
				{
					// The box is modal and blocks until dismissed, so the logs are written first.
					MessageBox.Show(err, 
									"Unhandled Thread Exception", 
									MessageBoxButtons.OK,	
									MessageBoxIcon.Error);
				} // end if
			} // end try
			catch(Exception e)
			{
				// Only the secondary failure's message is kept, not its stack trace.
				Logging.getDebugLog().Fatal("Exception in OnThreadException: " +
											e.Message);
			}
		} // end OnThreadException 

	} // end IPThreadExceptionHandler class
}

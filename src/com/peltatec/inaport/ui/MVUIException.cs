using com.peltatec.inaport.exceptions;

namespace com.peltatec.inaport.ui
{
	/// <summary>
	/// An error to show to the user: besides the error text of its code, it carries the help
	/// text MVErrors holds for that code.
	/// </summary>
	public class MVUIException : MVException
	{
		private object[] m_helpParams;

		public MVUIException(int errNo, params object[] msgParams) : base(errNo, msgParams)
		{
			m_helpParams = msgParams;
		}

		public string getHelpMsgStr()
		{
			return MVErrors.getHelpMsgStr(getErrNo(), m_helpParams);
		}
	}
}

using System;

namespace com.peltatec.inaport.exceptions
{
	/// <summary>
	/// Exception carrying an MVErrors code and the values for that code's message template.
	/// The message is built from the MVErrors table when asked for.
	/// </summary>
	public class MVException : Exception
	{
		private int m_errNo;
		private object[] m_msgParams;

		public MVException(int errNo, params object[] msgParams)
		{
			m_errNo = errNo;
			m_msgParams = msgParams;
		}

		public int getErrNo()
		{
			return m_errNo;
		}

		public string getErrMsgStr()
		{
			return MVErrors.getErrMsgStr(m_errNo, m_msgParams);
		}

		public override string Message
		{
			get { return getErrMsgStr(); }
		}
	}
}

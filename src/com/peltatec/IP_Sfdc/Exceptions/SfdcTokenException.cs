/*
 * Exception subclass that adds nothing to Exception; its three constructors forward message and
 * inner exception to the base.
 */
using System;

namespace com.peltatec.IP_Sfdc.Exceptions
{
	public class SfdcTokenException : Exception
	{
		public SfdcTokenException()
		{
		}

		public SfdcTokenException(string message)
			: base(message)
		{
		}

		public SfdcTokenException(string message, Exception inner)
			: base(message, inner)
		{
		}
	}
}

using System;
using com.peltatec.inaport.exceptions;

namespace com.peltatec.inaport.db
{
	/// <summary>
	/// An error in the data of one row: the run counts it against that record and goes on with
	/// the next one, where a plain MVException stops the run.
	/// </summary>
	public class DBRowException : MVException
	{
		public DBRowException(int errNo, params object[] msgParams)
			: base(errNo, msgParams)
		{
		}
	}
}

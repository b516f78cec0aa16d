using System;
using System.Xml.Schema;

using com.peltatec.inaport.io;
using com.peltatec.inaport.macro;
using com.peltatec.inaport.process;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.system;
using com.peltatec.inaport.transform;
using com.peltatec.inaport.util;
using com.peltatec.inaport.tran;
using com.peltatec.inaport.exception;

namespace com.peltatec.inaport.db
{
	/// <summary>
	/// A DBNodeException knows the node that generated it
	/// </summary>
	public class DBNodeException : DBRowException
	{
		/// <summary>
		/// Keeps the table node that raised the error so handlers can report it. The error number
		/// and message parameters go to DBRowException.
		/// </summary>
		private IPTableNode m_node;

		public DBNodeException(IPTableNode node, int errNo, Object[] msgParams) : base(errNo, msgParams)
		{
			m_node = node;
		}

		public IPTableNode getNode()
		{
			return m_node;
		}
	}
}

using System;
using System.Xml.Schema;

using com.peltatec.inaport.profile;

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

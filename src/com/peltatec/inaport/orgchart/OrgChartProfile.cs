/*
 * Holds the settings of an org chart profile and moves them to and from XML. save writes each
 * setting as a child element of the element that base.save returns. load reads them back by
 * matching child element names. Elements it does not know are ignored. A setting with no element
 * keeps its current value, so a new object keeps the defaults set here.
 */
using System;
using System.Xml;

using com.peltatec.utils.config;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.orgchart
{
	/// <summary>
	/// An org chart profile (.ipp file of its own class): the source connector and SQL the chart
	/// is read from, what to do with the existing chart, logging and chaining. Element names and
	/// defaults are those of IPProfileData.
	/// </summary>
	public class OrgChartProfile : ConfigBase
	{
		private String m_srcConnectorName = "";
		private String m_sql = "";
		/// <summary>
		/// Defaults to 2, which merges into the existing chart rather than clearing it (see
		/// TreeOp).
		/// </summary>
		private int m_treeOp = 2;

		private bool m_logFileWrite = false;
		private bool m_logEventWrite = false;
		private String m_logFileName = "Profile #P  #D.log";
		private bool m_logFileAppend = true;
		/// <summary>
		/// The default comes from IPProfileData, so a new profile logs as an IPProfileData profile
		/// does.
		/// </summary>
		private int m_logFileOp = IPProfileData.LOGOP_RUNDATA;

		private bool m_runAnotherTransform = false;
		private String m_nextTransform = "";

		public OrgChartProfile()
		{
		}

		public override XmlElement save(XmlDocument doc, string objName)
		{
			// The child element names written here must match those that load tests for, or a
			// saved setting is lost on reload.
			XmlElement parentElement = base.save(doc, objName);
			addNode(doc, parentElement, "srcConnectorName", m_srcConnectorName);
			addNode(doc, parentElement, "srcSQLString", m_sql);
			addNode(doc, parentElement, "treeOp", m_treeOp);
			addNode(doc, parentElement, "logFileWrite", m_logFileWrite);
			addNode(doc, parentElement, "logEventWrite", m_logEventWrite);
			addNode(doc, parentElement, "logFileName", m_logFileName);
			addNode(doc, parentElement, "logFileAppend", m_logFileAppend);
			addNode(doc, parentElement, "logFileOp", m_logFileOp);
			addNode(doc, parentElement, "nextTransform", m_nextTransform);
			addNode(doc, parentElement, "runAnotherTransform", m_runAnotherTransform);
			return parentElement;
		}

		public override object load(XmlNode root)
		{
			// Loads into this object itself and returns it.
			return load(this, root);
		}

		public object load(OrgChartProfile loadObj, XmlNode root)
		{
			// The base settings are read first, then each child element in document order. If an
			// element appears twice, the later value wins.
			base.load(loadObj, root);
			foreach (XmlNode node in root.ChildNodes)
			{
				String nodeName = node.Name;
				// Names are matched exactly and case-sensitively, so a differently cased element
				// is skipped.
				if (nodeName.Equals("srcConnectorName"))
					loadObj.m_srcConnectorName = getNodeStr(node);
				else if (nodeName.Equals("srcSQLString"))
					loadObj.m_sql = getNodeStr(node);
				else if (nodeName.Equals("treeOp"))
					loadObj.m_treeOp = getNodeInt(node);
				else if (nodeName.Equals("logFileWrite"))
					loadObj.m_logFileWrite = getNodeBool(node);
				else if (nodeName.Equals("logEventWrite"))
					loadObj.m_logEventWrite = getNodeBool(node);
				else if (nodeName.Equals("logFileName"))
					loadObj.m_logFileName = getNodeStr(node);
				else if (nodeName.Equals("logFileAppend"))
					loadObj.m_logFileAppend = getNodeBool(node);
				else if (nodeName.Equals("logFileOp"))
					loadObj.m_logFileOp = getNodeInt(node);
				else if (nodeName.Equals("nextTransform"))
					loadObj.m_nextTransform = node.InnerText;
				else if (nodeName.Equals("runAnotherTransform"))
					loadObj.m_runAnotherTransform = getNodeBool(node);
			}
			// This is the same object that was passed in, now filled.
			return loadObj;
		}

		public String SrcConnectorName
		{
			get { return m_srcConnectorName; }
			set { m_srcConnectorName = value; }
		}

		public String SQL
		{
			get { return m_sql; }
			set { m_sql = value; }
		}

		/// <summary>
		/// 1 or 3: clear the existing org charts first; 2: merge into the existing chart.
		/// </summary>
		public int TreeOp
		{
			get { return m_treeOp; }
			set { m_treeOp = value; }
		}

		public bool isLoggingEnabled()
		{
			return m_logFileWrite;
		}

		public bool isEventLoggingEnabled()
		{
			return m_logEventWrite;
		}

		public String getLogFileName()
		{
			return m_logFileName;
		}

		public bool appendToLog()
		{
			return m_logFileAppend;
		}

		public int getLogFileOp()
		{
			return m_logFileOp;
		}

		public bool getRunAnotherTransform()
		{
			return m_runAnotherTransform;
		}

		public String getNextTransform()
		{
			return m_nextTransform;
		}
	}
}

using System;
using System.Collections;

using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.orgchart
{
	/// <summary>
	/// The org chart in memory (the PTree): one tree per chart, nodes with the same name under
	/// the same parent merged. A source record must have an ACCOUNTNO field (the contact); its
	/// other fields, in order, give the path: the chart, any sections, then the contact's name
	/// in the chart. Blank values are left out of the path.
	/// </summary>
	public class OrgChart
	{
		public const string ACCOUNTNO = "ACCOUNTNO";

		/// <summary>
		/// A node of the chart. recId is null until the node is in GoldMine; linkAcct is the
		/// ACCOUNTNO of the contact a leaf stands for ("" for sections). acntNo is set on the top
		/// nodes: the contact whose record holds the chart.
		/// </summary>
		public class Node
		{
			public string name;
			public string acntNo;
			public string linkAcct;
			public string recId;
			public Node parent;
			public ArrayList children = new ArrayList();

			public Node(string name, string acntNo, string linkAcct)
			{
				this.name = name;
				this.acntNo = acntNo;
				this.linkAcct = linkAcct;
			}
		}

		private OrgChartProfile m_profile;
		private ArrayList m_roots = new ArrayList();

		public OrgChart(OrgChartProfile profile)
		{
			m_profile = profile;
		}

		public void initPTree()
		{
			m_roots = new ArrayList();
		}

		public ArrayList getRoots()
		{
			return m_roots;
		}

		/// <summary>
		/// Puts the node under parent, or at the top when parent is null.
		/// </summary>
		public void addNode(Node parent, Node node)
		{
			node.parent = parent;
			if (parent == null)
				m_roots.Add(node);
			else
				parent.children.Add(node);
		}

		/// <summary>
		/// Adds the record's contact to the chart; false when the record gives no chart and contact
		/// or the contact is already there.
		/// </summary>
		public bool addRecord(ITRecord rec)
		{
			string acntNo = "";
			ArrayList path = new ArrayList();
			foreach (ITField fld in rec)
			{
				string val = fld.isNull() ? "" : fld.getValAsStr().Trim();
				if (fld.getFieldSchema().getProgFieldName().Equals(ACCOUNTNO, StringComparison.OrdinalIgnoreCase))
					acntNo = val;
				else if (val.Length > 0)
					path.Add(val);
			}
			if (acntNo.Length == 0 || path.Count < 2)
				return false;

			Node node = findOrAdd(m_roots, null, (string)path[0], acntNo);
			for (int i = 1; i < path.Count - 1; i++)
				node = findOrAdd(node.children, node, (string)path[i], null);

			foreach (Node leaf in node.children)
			{
				if (leaf.linkAcct.Equals(acntNo))
					return false;
			}
			addNode(node, new Node((string)path[path.Count - 1], null, acntNo));
			return true;
		}

		private Node findOrAdd(ArrayList nodes, Node parent, string name, string acntNo)
		{
			foreach (Node n in nodes)
			{
				if (n.linkAcct.Length == 0 && n.name.Equals(name))
					return n;
			}
			Node node = new Node(name, acntNo, "");
			addNode(parent, node);
			return node;
		}
	}
}

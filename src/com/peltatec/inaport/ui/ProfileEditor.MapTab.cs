using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using com.peltatec.inaport.config;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using Nito.AsyncEx.Synchronous;
using com.peltatec.utils;
using log4net;

// **************************************************************************************************************
// File:            ProfileEditor.MapTab.cs
// Description:     The Map tab of the start form and profile editor form.
// **************************************************************************************************************
namespace com.peltatec.inaport.ui
{
    public partial class ProfileEditor : Form
    {
        private static string NL = Environment.NewLine;
        private static ILog dlog = LogManager.GetLogger("debug." + typeof(ProfileEditor).FullName);

        /// <summary>
        /// Pairs a mapping table node with the viewer that displays it.
        /// </summary>
        private class MapNodeData
        {
            public IPTableNode node;
            public TableNodeViewer viewer;

            public MapNodeData(IPTableNode node, TableNodeViewer viewer)
            {
                this.node = node;
                this.viewer = viewer;
            }

            public IPTableNode getNode()
            {
                return node;
            }
        }
        
        /// <summary>
        /// The target database of the map tab, made from the target connector when the tab is
        /// chosen, and the one whose table list cboMapTargTables holds.
        /// </summary>
        private IPhysDB m_targDB;
        private IPhysDB m_tabMapTargDB;
        private string m_targDBConName;
        /// <summary>
        /// One viewer per table node, kept while the editor is open, so that leaving the tab
        /// loses no edits; OK saves them all into their nodes.
        /// </summary>
        private Dictionary<IPTableNode, TableNodeViewer> m_viewers = new Dictionary<IPTableNode, TableNodeViewer>();

        /// <summary>
        /// The map tab needs the target connector: without one from the connector library the tab
        /// is not opened (UI_NOTARGCON).
        /// </summary>
        private void tabMain_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (e.TabPage != tabMap)
                return;
            string conName = txtTargCon.Text.Trim();
            if (conName.Equals(m_targDBConName))
                return;
            ConnectorBase con = IPConfigData.getIPConfigData().getConnectorLibrary().getConnector(conName);
            if (con == null)
            {
                e.Cancel = true;
                new UIError(new MVUIException(MVErrors.UI_NOTARGCON)).ShowDialog();
                return;
            }
            if (m_targDB != null)
                m_targDB.close();
            m_targDB = con.getPhysDB();
            m_targDBConName = conName;
        }

        private void loadTabMap()
        {
            tvwMap.Nodes.Clear();
            pnlMapNode.Controls.Clear();
            IPTableNode root = m_profile.getRootNode();
            if (root != null)
                tvwMap.Nodes.Add(newTreeNode(root));
        }

        private TreeNode newTreeNode(IPTableNode node)
        {
            TableNodeViewer viewer;
            if (!m_viewers.TryGetValue(node, out viewer))
            {
                viewer = new TableNodeViewer(node);
                viewer.Dock = DockStyle.Fill;
                m_viewers.Add(node, viewer);
            }
            TreeNode tn = new TreeNode(node.getNodeText());
            tn.Tag = new MapNodeData(node, viewer);
            IEnumerator kids = node.getKids();
            while (kids.MoveNext())
                tn.Nodes.Add(newTreeNode((IPTableNode)kids.Current));
            return tn;
        }

        private void initTreeview(TreeNode tn)
        {
            tn.ExpandAll();
            tvwMap.SelectedNode = tn;
        }

        private void tvwMap_AfterSelect(object sender, TreeViewEventArgs e)
        {
            pnlMapNode.Controls.Clear();
            pnlMapNode.Controls.Add(((MapNodeData)e.Node.Tag).viewer);
        }

        /// <summary>
        /// The first table becomes the profile's root node; later ones are joined below the
        /// selected table.
        /// </summary>
        private void butMapAddTable_Click(object sender, EventArgs e)
        {
            IntToStr table = (IntToStr)cboMapTargTables.SelectedItem;
            // a target that lists no tables (a text or XML file) takes the name typed in
            string tblName = table != null ? table.intStr : cboMapTargTables.Text.Trim();
            if (tblName.Length == 0)
                return;
            TreeNode parent = tvwMap.SelectedNode;
            IPTableNode node;
            if (m_profile.getRootNode() == null)
            {
                node = new IPTableNode(tblName, null);
                m_profile.setRootNode(node);
            }
            else if (parent == null)
                return;
            else
                node = ((MapNodeData)parent.Tag).getNode().newKid(tblName);
            TreeNode tn = newTreeNode(node);
            if (parent == null)
                tvwMap.Nodes.Add(tn);
            else
                parent.Nodes.Add(tn);
            initTreeview(tn);
        }

        private void butMapDelTable_Click(object sender, EventArgs e)
        {
            TreeNode tn = tvwMap.SelectedNode;
            if (tn == null)
                return;
            IPTableNode node = ((MapNodeData)tn.Tag).getNode();
            if (tn.Parent == null)
                m_profile.setRootNode(null);
            else
                ((MapNodeData)tn.Parent.Tag).getNode().delKid(node);
            tn.Remove();
            pnlMapNode.Controls.Clear();
        }

        private void ProfileEditor_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (m_targDB != null)
                m_targDB.close();
        }

        private async void tabMap_Enter(object sender, EventArgs e)
        {
            // Mono raises Enter on most clicks inside the page, so the work is done once for each
            // target database, recorded before init so that a failed target is not retried.
            if (ReferenceEquals(m_targDB, m_tabMapTargDB))
                return;
            m_tabMapTargDB = m_targDB;
            try
            {
                // Blocks the UI thread until init completes; its MVException surfaces
                // unwrapped, so the catch below handles it.
                m_targDB.init().WaitAndUnwrapException();
                cboMapTargTables.Items.Clear();
                cboMapTargTables.Items.AddRange(m_targDB.getTableSet(IPhysDB.RequiredSet.Target));
            }
            catch (MVException exc)
            {
                UIError ue = new UIError(new MVUIException(MVErrors.UI_MVEX, exc.getErrMsgStr()));
                ue.ShowDialog();
            }
            // The map is shown also when the target cannot list its tables.
            loadTabMap();
            TreeNodeCollection tNodeCol = tvwMap.Nodes;
            // An empty mapping tree has no first node to expand.
            if(tNodeCol!=null && tNodeCol.Count>0)
                initTreeview(tNodeCol[0]);
        }        
    }
}

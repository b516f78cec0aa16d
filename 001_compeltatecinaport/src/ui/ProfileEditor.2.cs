using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using com.peltatec.inaport.db;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using Nito.AsyncEx.Synchronous;
using log4net;

// **************************************************************************************************************
// File:            ProfileEditor.cs
// Description:     This is the start form and also the profile editor form.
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
        
        private async void tabMap_Enter(object sender, EventArgs e)
        {
            try
            {
                // The target database is prepared and its table list rebuilt only when it differs
                // by reference from the one last loaded here, so re-entering the tab with the same
                // database skips both.
                if (!ReferenceEquals(m_targDB, m_tabMapTargDB))
                {
                    // Blocks the UI thread until init completes; its MVException surfaces
                    // unwrapped, so the catch below handles it.
                    m_targDB.init().WaitAndUnwrapException();
                    cboMapTargTables.Items.Clear();
                    cboMapTargTables.Items.AddRange(m_targDB.getTableSet(IPhysDB.RequiredSet.Target));

                    // Recorded only after init and the table list succeed, so a failure is retried
                    // on the next entry.
                    m_tabMapTargDB = m_targDB;
                }

                loadTabMap();
                TreeNodeCollection tNodeCol = tvwMap.Nodes;
                // An empty mapping tree has no first node to expand.
                if(tNodeCol!=null && tNodeCol.Count>0)
                    initTreeview(tNodeCol[0]);
            }
            catch (MVException exc)
            {
                UIError ue = new UIError(new MVUIException(6106, exc.getErrMsgStr()));
                ue.ShowDialog();
            }
        }        
    }
}

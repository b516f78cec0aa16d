/*
 * Shows one source record next to the target records found as fuzzy-match candidates for it and
 * lets the user tick which targets really match. For the current target row it also shows rows
 * from related tables listed in the table's fuzzy review config. The constructor builds the source
 * and match columns from record schemas and adds one tab, with its own grid and BindingSource, for
 * each configured related table. setData then refills everything for each new source record: it
 * reads each candidate record by primary key, queries each related table by the candidates' keys,
 * and joins them with DataRelations so the tab grids follow the current match row. Callers read
 * getSelectedPKs for the ticked rows and poll stopRun, and on closing the window position and size
 * are saved to UIData.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using ipcore.ui.controls;
using com.peltatec.inaport.config;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.ui
{
	public class FuzzyReview : System.Windows.Forms.Form
	{
		private static log4net.ILog dlog = log4net.LogManager.GetLogger("debug."+typeof(FuzzyReview).FullName);
		/// <summary>
		/// Set by the Stop button and reset at the start of each setData; callers poll it through
		/// stopRun().
		/// </summary>
		private bool m_stopRun=false;
		/// <summary>
		/// Incremented by every setData call; an awaited related-table query compares its captured
		/// value with this to tell whether a newer call has replaced its data.
		/// </summary>
		private int m_setDataGen=0;
		private IFuzzyCompare m_fuzzy;
		/// <summary>
		/// Fuzzy value of the current source record; scores are computed against it, and its
		/// runtime type becomes the type of every source and record column, so the constructor
		/// needs a non-null srcFuzzyVal.
		/// </summary>
		private string m_srcVal;
		private string m_pkFldName;
		private TableIndexManager m_manager;
		private IPTableNode m_tblNode;
		private IPhysDB m_physDB;
		private IPFuzzyReviewConfig m_config;
		/// <summary>
		/// Maps each configured related table name to the BindingSource of its tab grid; built once
		/// in the constructor and rebound on every setData.
		/// </summary>
		private Hashtable m_configToBindingMap;
		private System.Data.DataSet dataSet1;
		private System.Data.DataTable dtSource;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblSrcFuzzyVal;
		private System.Data.DataColumn dataColumn5;
		private System.Data.DataColumn dataColumn6;
		private System.Data.DataTable dtMatches;
		private System.Data.DataColumn dataColumn1;
		/// <summary>
		/// Maps each DataRow added to dtMatches to the TablePrimaryKey it was read with; replaced
		/// on every setData.
		/// </summary>
		private Hashtable m_mapRowToPK;
		private UIData m_uiData;
		private System.Windows.Forms.Button butOK;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.DataGridView gridSource;
		private BindingSource m_bsMatches;
		private ipcore.ui.controls.InfoText infoText1;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabControl tcRelTables;
		private System.Windows.Forms.DataGridView gridMatches;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button butStop;
		private System.ComponentModel.IContainer components;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.dtMatches = new System.Data.DataTable();
			this.dataColumn1 = new System.Data.DataColumn();
			this.dataColumn5 = new System.Data.DataColumn();
			this.dataColumn6 = new System.Data.DataColumn();
			this.dataSet1 = new System.Data.DataSet();
			this.dtSource = new System.Data.DataTable();
			this.label2 = new System.Windows.Forms.Label();
			this.lblSrcFuzzyVal = new System.Windows.Forms.Label();
			this.butOK = new System.Windows.Forms.Button();
			this.label7 = new System.Windows.Forms.Label();
			this.gridSource = new System.Windows.Forms.DataGridView();
			this.m_bsMatches = new System.Windows.Forms.BindingSource(this.components);
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.gridMatches = new System.Windows.Forms.DataGridView();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.tcRelTables = new System.Windows.Forms.TabControl();
			this.butStop = new System.Windows.Forms.Button();
			this.infoText1 = new ipcore.ui.controls.InfoText();
			((System.ComponentModel.ISupportInitialize)(this.dtMatches)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dtSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_bsMatches)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridMatches)).BeginInit();
			this.SuspendLayout();
			// 
			// dtMatches
			// 
			this.dtMatches.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn1,
            this.dataColumn5,
            this.dataColumn6});
			this.dtMatches.TableName = "Matches";
			// 
			// dataColumn1
			// 
			this.dataColumn1.ColumnName = "Select";
			this.dataColumn1.DataType = typeof(bool);
			// 
			// dataColumn5
			// 
			this.dataColumn5.ColumnName = "Score";
			this.dataColumn5.DataType = typeof(double);
			// 
			// dataColumn6
			// 
			this.dataColumn6.ColumnName = "Match Value";
			// 
			// dataSet1
			// 
			this.dataSet1.DataSetName = "NewDataSet";
			this.dataSet1.Locale = new System.Globalization.CultureInfo("en-GB");
			this.dataSet1.Tables.AddRange(new System.Data.DataTable[] {
            this.dtSource,
            this.dtMatches});
			// 
			// dtSource
			// 
			this.dtSource.TableName = "Source";
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.SystemColors.ControlLight;
			this.label2.Location = new System.Drawing.Point(166, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(218, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Value of fuzzy match expression for source:";
			// 
			// lblSrcFuzzyVal
			// 
			this.lblSrcFuzzyVal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.lblSrcFuzzyVal.BackColor = System.Drawing.SystemColors.Info;
			this.lblSrcFuzzyVal.Location = new System.Drawing.Point(382, 48);
			this.lblSrcFuzzyVal.Name = "lblSrcFuzzyVal";
			this.lblSrcFuzzyVal.Size = new System.Drawing.Size(285, 16);
			this.lblSrcFuzzyVal.TabIndex = 3;
			// 
			// butOK
			// 
			this.butOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butOK.Location = new System.Drawing.Point(620, 533);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(48, 24);
			this.butOK.TabIndex = 0;
			this.butOK.Text = "OK";
			this.butOK.Click += new System.EventHandler(this.butOK_Click);
			// 
			// label7
			// 
			this.label7.BackColor = System.Drawing.SystemColors.ControlLight;
			this.label7.Location = new System.Drawing.Point(16, 48);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(112, 16);
			this.label7.TabIndex = 1;
			this.label7.Text = "Source Record";
			// 
			// gridSource
			// 
			this.gridSource.AllowUserToAddRows = false;
			this.gridSource.AllowUserToDeleteRows = false;
			this.gridSource.AllowUserToOrderColumns = true;
			this.gridSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.gridSource.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.gridSource.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.gridSource.Location = new System.Drawing.Point(24, 69);
			this.gridSource.MultiSelect = false;
			this.gridSource.Name = "gridSource";
			this.gridSource.ReadOnly = true;
			this.gridSource.Size = new System.Drawing.Size(644, 83);
			this.gridSource.TabIndex = 23;
			this.gridSource.TabStop = false;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.splitContainer1.CausesValidation = false;
			this.splitContainer1.Location = new System.Drawing.Point(4, 158);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.gridMatches);
			this.splitContainer1.Panel1.Controls.Add(this.label1);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.label3);
			this.splitContainer1.Panel2.Controls.Add(this.tcRelTables);
			this.splitContainer1.Size = new System.Drawing.Size(682, 369);
			this.splitContainer1.SplitterDistance = 190;
			this.splitContainer1.TabIndex = 29;
			this.splitContainer1.TabStop = false;
			// 
			// gridMatches
			// 
			this.gridMatches.AllowUserToAddRows = false;
			this.gridMatches.AllowUserToDeleteRows = false;
			this.gridMatches.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.gridMatches.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridMatches.Location = new System.Drawing.Point(20, 20);
			this.gridMatches.MultiSelect = false;
			this.gridMatches.Name = "gridMatches";
			this.gridMatches.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.gridMatches.Size = new System.Drawing.Size(642, 153);
			this.gridMatches.TabIndex = 29;
			this.gridMatches.TabStop = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.SystemColors.ControlLight;
			this.label1.Location = new System.Drawing.Point(12, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(419, 13);
			this.label1.TabIndex = 28;
			this.label1.Text = "Matching Target Records - select the records or records that are a match for the " +
				"source";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.BackColor = System.Drawing.SystemColors.ControlLight;
			this.label3.Location = new System.Drawing.Point(12, 2);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(211, 13);
			this.label3.TabIndex = 28;
			this.label3.Text = "Related Tables for Selected Target Record";
			// 
			// tcRelTables
			// 
			this.tcRelTables.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tcRelTables.Location = new System.Drawing.Point(20, 18);
			this.tcRelTables.Name = "tcRelTables";
			this.tcRelTables.SelectedIndex = 0;
			this.tcRelTables.Size = new System.Drawing.Size(642, 148);
			this.tcRelTables.TabIndex = 25;
			// 
			// butStop
			// 
			this.butStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.butStop.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butStop.Location = new System.Drawing.Point(30, 533);
			this.butStop.Name = "butStop";
			this.butStop.Size = new System.Drawing.Size(121, 23);
			this.butStop.TabIndex = 30;
			this.butStop.Tag = "";
			this.butStop.Text = "Stop the run";
			this.butStop.UseVisualStyleBackColor = true;
			this.butStop.Click += new System.EventHandler(this.butStop_Click);
			// 
			// infoText1
			// 
			this.infoText1.Lines = new string[] {
        "This displays a source record, any target records that meet the fuzzy match scor" +
            "e, and any associated tables for the target table.",
        "Select the records in the target that meet your match criteria."};
			this.infoText1.Location = new System.Drawing.Point(24, 10);
			this.infoText1.Name = "infoText1";
			this.infoText1.Size = new System.Drawing.Size(643, 29);
			this.infoText1.TabIndex = 2;
			this.infoText1.TabStop = false;
			// 
			// FuzzyReview
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(692, 569);
			this.Controls.Add(this.butStop);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.infoText1);
			this.Controls.Add(this.gridSource);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.butOK);
			this.Controls.Add(this.lblSrcFuzzyVal);
			this.Controls.Add(this.label2);
			this.Name = "FuzzyReview";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Tag = "CSH:run_fuzmatchreview";
			this.Text = "Review Fuzzy Matches";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FuzzyReview_Closing);
			((System.ComponentModel.ISupportInitialize)(this.dtMatches)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dtSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_bsMatches)).EndInit();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridMatches)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
		/// <summary>
		/// Builds the grids and tabs once for a table; rows are supplied later through setData,
		/// which can be called repeatedly on the same form.
		/// </summary>
		public FuzzyReview( IFuzzyCompare alg,
			TableIndexManager indexManager, 
			IPhysDB physDB,
			string srcExpr, 
			string targExpr, string clusterVal,
			string srcFuzzyVal,
			ITRecord srcRec):base()
		{
			InitializeComponent();
			// A failure to get the application icon is ignored so the dialog still opens.
			try { Icon = global::com.peltatec.inaport.ui.InaportGUIJS.getHandle().getIcon(); } catch (Exception) { }
			m_manager=indexManager;
			m_physDB=physDB;
			m_fuzzy=alg;
			m_tblNode=m_manager.getTableNode();
			m_config=m_tblNode.getIndexSetup().getFuzzyConfig();
			m_srcVal=srcFuzzyVal;
			m_pkFldName=indexManager.getPKExpr().getSingleFldName();
			this.Text = "Review Fuzzy Matches for Table : "+m_tblNode.getPhysTableName();
			tcRelTables.TabPages.Clear();
			
			//get the relative position of the window for custom script runs
			m_uiData=IPConfigData.getIPConfigData().getUIData();
			// Position and size are restored only when not maximized; a stored height or width of
			// -1 keeps the designer size.
			WindowState=m_uiData.getFuzzReviewWindowState();
			if(WindowState!=FormWindowState.Maximized)
			{
				Location=new System.Drawing.Point(m_uiData.getFuzzReview_X(),m_uiData.getFuzzReview_Y());
				//Size
				if(m_uiData.getFuzzReviewHeight()!=-1)
					Height=m_uiData.getFuzzReviewHeight();
				if(m_uiData.getFuzzReviewWidth()!=-1)
					Width=m_uiData.getFuzzReviewWidth();
			}

			//dtSource - has all the source record fields in, and any record pertinent to these fields
			int i=0;
			foreach(ITField f in srcRec)
			{
				// Column order follows the record's field order, which setData relies on when it
				// fills the single source row positionally.
				dtSource.Columns.Add(f.getFieldSchema().getProgFieldName(),m_srcVal.GetType());
				i++;
			}

			//dtMatches - has all of the target record fields in, and the key fields of the records
			foreach(ITFieldSchema f in m_tblNode.getLogTable().getPhysTable().getRecordSchema())
			{
				// The designer already put Select, Score and Match Value at positions 0 to 2, so
				// record fields start at position 3, as populateTable expects.
				dtMatches.Columns.Add(f.getProgFieldName(),m_srcVal.GetType());
			}
			
			m_configToBindingMap=new Hashtable();
			
			DataColumn pkColumn=dtMatches.Columns[m_pkFldName];
			IDictionaryEnumerator tablesInConfig=m_config.getTables().GetEnumerator();
			string relName;
			// One tab per configured table; a duplicate table name would make Hashtable.Add throw.
			while(tablesInConfig.MoveNext())
			{
				relName=((IPFuzzyReviewConfigTable)tablesInConfig.Value).getTableName();
				BindingSource tabBS=addRelatedTablePage(relName);
				m_configToBindingMap.Add(relName,tabBS);
			}
		}
		/// <summary>
		/// async void, so the caller cannot await completion; related tabs fill in as each query
		/// returns.
		/// </summary>
		public async void setData(string srcFuzzyVal,
			ITRecord srcRec,
			SortedList goodMatch, SortedList probMatch)
		{
			// Captured before any await so later steps can detect that another call has started.
			int gen=++m_setDataGen;
			m_stopRun=false;
			
			dtSource.Rows.Clear();
			// Relations must go before their child tables can be removed; the child tables'
			// constraints, created with the relations, are cleared for the same reason.
			dataSet1.Relations.Clear();
			IDictionaryEnumerator dtEn=m_configToBindingMap.GetEnumerator();
			string tblName;
			while(dtEn.MoveNext())
			{
				tblName=(string)dtEn.Key;	
				((BindingSource)dtEn.Value).DataSource=null;
				if(dataSet1.Tables.Contains(tblName))
				{
					DataTable dt=dataSet1.Tables[tblName];
					dt.Constraints.Clear();
					dataSet1.Tables.Remove(dt);
				}//if
			}//while
			//clear table
			dtMatches.Rows.Clear();
			lblSrcFuzzyVal.Text=srcFuzzyVal;
			m_srcVal=srcFuzzyVal;
			//populate the source record with a row
			string[] newRow=new String[srcRec.getNoFields()];
			int count=0;
			foreach(ITField f in srcRec)
			{
				newRow[count]=f.getValAsStr();
				count++;
			}
			dtSource.Rows.Add(newRow);
			gridSource.DataSource=dtSource;

			//set up the candidate matches into a table
			m_mapRowToPK=new Hashtable();
			// Good matches are added before probable ones, so they appear first in the grid.
			populateTable(goodMatch,dtMatches);
			populateTable(probMatch,dtMatches);
			gridMatches.DataSource=m_bsMatches;
			m_bsMatches.DataSource=dtMatches;
		
			DataColumn parentPK=dtMatches.Columns[m_pkFldName];


			string pkFldName;
			string fkFldName;
			foreach(IPFuzzyReviewConfigTable tableCfg in m_config.getTables().Values)
			{
				//read all of the child records in the relative tables
				// using the parent table's column as a foriegn key
				tblName=tableCfg.getTableName();
				pkFldName=tableCfg.getPKName();
				fkFldName=tableCfg.getFKName();

				//get pk's and make a viewable table for the tableView for our parent records
				// pk view is PK of table specified in XML saved to profile & relations just made

				ArrayList matchArr=new ArrayList();
				// Primary key values of all candidate rows become the key list the related query
				// filters on.
				for(int count2=0;count2<dtMatches.Rows.Count;count2++)
				{
					DataRow r=dtMatches.Rows[count2];
					matchArr.Add(r[parentPK]);
				}//for

				//send in a bunch of parent ids == table fk fieldname
				//view table will be based on its fieldnames
				//relation will be made in dataset
				ArrayList tblCols=tableCfg.getFieldNames();
				// The primary and foreign key fields are always fetched, even when the config does
				// not list them for display.
				if(!tblCols.Contains(pkFldName))
					tblCols.Add(pkFldName);

				if(!tblCols.Contains(fkFldName))
					tblCols.Add(fkFldName);

				DataTable viewTable=await m_physDB.queryDT(tblName,tblCols,fkFldName,matchArr);
				// A newer setData has already reset the tables, so this stale result is dropped.
				if(gen!=m_setDataGen)
					return;
				
				viewTable.TableName=tblName;
				dataSet1.Tables.Add(viewTable);

				//fkFldName will either be a str or needs to be converted to a str
				DataColumn fkCol=viewTable.Columns[fkFldName];
				// The relation's parent column is a string column, so a non-string foreign key is
				// copied into an added string column strFK and that column is used as the child.
				if(fkCol.DataType!=String.Empty.GetType())
				{
					DataColumn newCol=new DataColumn("strFK",System.String.Empty.GetType());
					viewTable.Columns.Add(newCol);
					DataRow r;
					for(int count3=0;count3<viewTable.Rows.Count;count3++)
					{
						r=viewTable.Rows[count3];
						r[newCol]=r[fkCol].ToString();
					}
					fkCol=newCol;
				}//re index as str from non str

				//in CRM for example, linked fields will be mapped as the TABLENAME::FIELDNAME
				//so we strip this off before we get to the actual table contents
				// as this is wrongly formatted for our purposes
				foreach(DataRow r in viewTable.Rows)
				{
					dlog.Debug("FK Val:  = "+r[fkFldName].ToString());
					// A value such as "A1::B" keeps only the text before "::", here "A1".
					int fkPos=r[fkFldName].ToString().IndexOf("::");
					if(fkPos!=-1)
						r[fkFldName]=r[fkFldName].ToString().Substring(0,fkPos);
					dlog.Debug("FK Val:  = "+r[fkFldName].ToString());
				}//foreach

				//relate and make a related display table for each
				DataRelation rel=dataSet1.Relations.Add(tblName,parentPK	,fkCol);

				//join using the data relation
				BindingSource tabBS=((BindingSource)m_configToBindingMap[tblName]);

				//the relations tablename doesnt match the real viewtable name so we use this 
				tabBS.DataSource=m_bsMatches;
				// Binding through m_bsMatches with the relation name as DataMember makes the tab
				// show only child rows of the current match row.
				tabBS.DataMember=rel.RelationName; 

			}//foreach configured table
		}
		private void butOK_Click(object sender,System.EventArgs e)
		{
			// Commits a pending checkbox edit so the Select value is in the row before
			// getSelectedPKs reads it.
			if(gridMatches.IsCurrentCellInEditMode == true)
				gridMatches.EndEdit();
		}

		private void butStop_Click(object sender, System.EventArgs e)
		{
			// The button's DialogResult of Cancel also closes the dialog.
			m_stopRun=true;
		}
		public bool stopRun(){return m_stopRun;}
		private void FuzzyReview_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			//save the relative position of the window for custom script runs
			m_uiData.setFuzzReview_X(Location.X);
			// Written back to UIData so the next dialog opens where this one was left.
			m_uiData.setFuzzReview_Y(Location.Y);

			m_uiData.setFuzzReviewWidth(Width);
			m_uiData.setFuzzReviewHeight(Height);
			m_uiData.setFuzzReviewWindowState(WindowState);
		}
		/// <summary>
		/// Returns the keys of rows whose Select column is true, in row order; empty if nothing is
		/// ticked.
		/// </summary>
		public ArrayList getSelectedPKs()
		{
			ArrayList pks=new ArrayList();

			IEnumerator iter=dtMatches.Rows.GetEnumerator();
			DataRow r;
			while(iter.MoveNext())
			{
				r=(DataRow)iter.Current;
				// Select is a bool column, so its value prints as "True" when ticked; the "False"
				// string stored by populateTable has already been converted on insert.
				if(r["Select"].ToString().Equals(true.ToString()))
				{
					TablePrimaryKey pk=(TablePrimaryKey)m_mapRowToPK[r];
					pks.Add(pk);
				}//if
			}//while
			return pks;
		}
		/// <summary>
		/// Each key in matches is a fuzzy value and each value is an array of primary keys of
		/// target records that share it.
		/// </summary>
		private void populateTable(SortedList matches,DataTable dt)
		{
			//table will have fld-Select(bool), fld-Score(double),fld-Match Value
			IEnumerator it=matches.Keys.GetEnumerator();
			double score;
			string fuzVal;
			ITablePhysical tblPhys=m_tblNode.getLogTable().getPhysTable();
			ITRecord newRec;
			Object[] tmpFields=
				new Object[(tblPhys.getRecordSchema().getNoFields(-1,true)+3)];
			
			while(it.MoveNext())
			{
				fuzVal=(string)it.Current;
				// Computed once per fuzzy value and rounded to two places, so 0.8765 is shown as
				// 0.88 for every record with that value.
				score=Math.Round(m_fuzzy.Compare(m_srcVal,fuzVal),2);
				foreach(TablePrimaryKey pk in (TablePrimaryKey[])matches[fuzVal])
				{
					newRec=tblPhys.readRec(pk);
					//rec fields + select score field value
					tmpFields[0]=false.ToString();
					tmpFields[1]=score;
					tmpFields[2]=fuzVal;
					if(dlog.IsDebugEnabled)
					dlog.Debug("populateTable: adding  pk: "+pk.ToString()+"  fuzzyVal: "+fuzVal+"  score: "+score);
					// Fills the record columns from position 3 by looking up each field by column
					// name in the freshly read record.
					for(int count=3;count<dtMatches.Columns.Count;count++)
					{
						tmpFields[count]=newRec.getFieldValAsStr(dtMatches.Columns[count].ColumnName);
					}//for
					//add to table and hash the datarow to the pk
					DataRow r=dt.Rows.Add(tmpFields);
					
					m_mapRowToPK.Add(r,pk);
				}//foreach match for this fuzzyVal
			}//while
		}
		
		/// <summary>
		/// Creates a tab holding a grid that fills it, bound to a new BindingSource that setData
		/// later points at a relation.
		/// </summary>
		private BindingSource addRelatedTablePage(string tblName)
		{
			//for our two binding sources, create tab pages with their data grid views
			DataGridView gridTmp=new DataGridView();
			BindingSource dvBS=new BindingSource();
			TabPage tabPage=new TabPage();
			tabPage.Controls.Add(gridTmp);
			tcRelTables.Controls.Add(tabPage);
			tabPage.Text=tblName;
			tabPage.Location=new System.Drawing.Point(4,22);
			tabPage.Padding=new System.Windows.Forms.Padding(3);
			tabPage.Size=new System.Drawing.Size(647,161);
			tabPage.TabIndex=0;
			tabPage.UseVisualStyleBackColor=true;
			gridTmp.ColumnHeadersHeightSizeMode=System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			gridTmp.Dock=System.Windows.Forms.DockStyle.Fill;
			gridTmp.Location=new System.Drawing.Point(3,3);
			gridTmp.Name="dgv_"+tblName;
			gridTmp.Size=new System.Drawing.Size(641,155);
			gridTmp.AllowUserToAddRows=false;
			gridTmp.AllowUserToDeleteRows=false;
			gridTmp.AllowUserToOrderColumns=true;
			gridTmp.AllowUserToResizeColumns=true;
			gridTmp.DataSource=dvBS;
			return dvBS;
		}
	}
}

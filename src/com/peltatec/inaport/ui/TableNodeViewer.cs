/*
 * Edits one table node in a user control. The constructor fills an operation drop-down and two
 * three-column grids from the node. saveNode rebuilds the node's operation and both maps from
 * whatever the grids hold at that moment. Each grid row keeps the map pair it was loaded from, so
 * settings the grid does not show are carried over when the node is saved.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using com.peltatec.inaport.db;
using com.peltatec.inaport.profile;
using com.peltatec.utils;

namespace com.peltatec.inaport.ui
{
	/// <summary>
	/// Shows one table node of the profile's map tree: its operation and its insert and update
	/// maps, one row per map (source field or expression to target field). saveNode writes the
	/// shown values back into the node.
	/// </summary>
	public class TableNodeViewer : UserControl
	{
		private IPTableNode m_node;

		private Label lblTable;
		private Label lblOp;
		private ComboBox cboOp;
		private Label lblInsertMap;
		private DataGridView dgvInsertMap;
		private Label lblUpdateMap;
		private DataGridView dgvUpdateMap;

		public TableNodeViewer(IPTableNode node)
		{
			InitializeComponent();
			m_node = node;

			lblTable.Text = "Table: " + node.getTableName();
			cboOp.Items.AddRange(DBEnums.TABLEOPS);
			// When the node's operation is not in DBEnums.TABLEOPS, findIndex gives -1 and nothing
			// is selected, so saveNode leaves the node's operation as it was.
			int idx = IntToStr.findIndex(node.getOp(), DBEnums.TABLEOPS);
			if (idx != -1)
				cboOp.SelectedIndex = idx;
			loadMap(dgvInsertMap, node.getInsertMap());
			loadMap(dgvUpdateMap, node.getUpdateMap());
		}

		/// <summary>
		/// The pair is kept in the row's Tag, so its flags and notes survive the round trip.
		/// </summary>
		private void loadMap(DataGridView grid, IPMapVec map)
		{
			// With no map the grid stays empty, and saveNode later writes an empty map, not null,
			// back to the node.
			if (map == null)
				return;
			IEnumerator maps = map.enumMap();
			while (maps.MoveNext())
			{
				IPMapPair pair = (IPMapPair)maps.Current;
				// The cell order must match the columns built by newMapGrid (source field,
				// expression, target field), because saveMap reads the cells back by these
				// indexes.
				int row = grid.Rows.Add(pair.getInRecFldName(), pair.getSrcExpr(), pair.getOutRecFldName());
				grid.Rows[row].Tag = pair;
			}
		}

		/// <summary>
		/// Writes the operation and both maps into the node. Rows with no target field are left
		/// out; IPMapVec.addMap drops a second map to the same target field.
		/// </summary>
		public void saveNode()
		{
			IntToStr op = (IntToStr)cboOp.SelectedItem;
			if (op != null)
				m_node.setOp(op.intNo);
			m_node.setInsertMap(saveMap(dgvInsertMap));
			m_node.setUpdateMap(saveMap(dgvUpdateMap));
		}

		private IPMapVec saveMap(DataGridView grid)
		{
			IPMapVec map = new IPMapVec();
			foreach (DataGridViewRow row in grid.Rows)
			{
				if (row.IsNewRow)
					continue;
				string inFld = cellText(row, 0);
				string srcExpr = cellText(row, 1);
				string outFld = cellText(row, 2);
				if (outFld.Length == 0)
					continue;
				// Rows the user typed in have no Tag, so they get flags 0, both skip options off
				// and empty notes.
				IPMapPair old = row.Tag as IPMapPair;
				if (old == null)
					map.addMap(srcExpr, inFld, outFld, 0, false, false, "");
				else
					map.addMap(srcExpr, inFld, outFld, old.getFlags(), old.getSkipSrcBlank(),
						old.getSkipTargNotBlank(), old.getNotes());
			}
			return map;
		}

		private static string cellText(DataGridViewRow row, int col)
		{
			object val = row.Cells[col].Value;
			// A null cell reads as empty text, so a row whose target cell was never filled in is
			// skipped by saveMap.
			return val == null ? "" : val.ToString().Trim();
		}

		private static DataGridView newMapGrid()
		{
			DataGridView grid = new DataGridView();
			grid.AllowUserToResizeRows = false;
			grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			grid.Columns.Add("colInFld", "Source field");
			grid.Columns.Add("colSrcExpr", "Source expression");
			grid.Columns.Add("colOutFld", "Target field");
			return grid;
		}

		private void InitializeComponent()
		{
			this.lblTable = new Label();
			this.lblOp = new Label();
			this.cboOp = new ComboBox();
			this.lblInsertMap = new Label();
			this.dgvInsertMap = newMapGrid();
			this.lblUpdateMap = new Label();
			this.dgvUpdateMap = newMapGrid();
			this.SuspendLayout();
			// 
			// lblTable
			// 
			this.lblTable.Location = new Point(6, 6);
			this.lblTable.Name = "lblTable";
			this.lblTable.Size = new Size(400, 18);
			// 
			// lblOp
			// 
			this.lblOp.Location = new Point(6, 32);
			this.lblOp.Name = "lblOp";
			this.lblOp.Size = new Size(70, 18);
			this.lblOp.Text = "Operation";
			// 
			// cboOp
			// 
			this.cboOp.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboOp.Location = new Point(80, 29);
			this.cboOp.Name = "cboOp";
			this.cboOp.Size = new Size(330, 21);
			this.cboOp.TabIndex = 0;
			// 
			// lblInsertMap
			// 
			this.lblInsertMap.Location = new Point(6, 60);
			this.lblInsertMap.Name = "lblInsertMap";
			this.lblInsertMap.Size = new Size(200, 18);
			this.lblInsertMap.Text = "Insert map";
			// 
			// dgvInsertMap
			// 
			this.dgvInsertMap.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.dgvInsertMap.Location = new Point(6, 80);
			this.dgvInsertMap.Name = "dgvInsertMap";
			this.dgvInsertMap.Size = new Size(420, 150);
			this.dgvInsertMap.TabIndex = 1;
			// 
			// lblUpdateMap
			// 
			this.lblUpdateMap.Location = new Point(6, 238);
			this.lblUpdateMap.Name = "lblUpdateMap";
			this.lblUpdateMap.Size = new Size(200, 18);
			this.lblUpdateMap.Text = "Update map";
			// 
			// dgvUpdateMap
			// 
			this.dgvUpdateMap.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.dgvUpdateMap.Location = new Point(6, 258);
			this.dgvUpdateMap.Name = "dgvUpdateMap";
			this.dgvUpdateMap.Size = new Size(420, 130);
			this.dgvUpdateMap.TabIndex = 2;
			// 
			// TableNodeViewer
			// 
			this.Controls.Add(this.lblTable);
			this.Controls.Add(this.lblOp);
			this.Controls.Add(this.cboOp);
			this.Controls.Add(this.lblInsertMap);
			this.Controls.Add(this.dgvInsertMap);
			this.Controls.Add(this.lblUpdateMap);
			this.Controls.Add(this.dgvUpdateMap);
			this.Name = "TableNodeViewer";
			this.Size = new Size(432, 394);
			this.ResumeLayout(false);
		}
	}
}

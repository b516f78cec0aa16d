// Stand-in for C1.Win.C1FlexGrid (ComponentOne's FlexGrid), which can't be had here. A DataGridView with
// only what ui/RunDialog.cs calls, written from that caller: grid row 0 is the header row (the column
// header texts of the DataGridView), rows 1.. are the data rows; AddItem adds a row from tab-separated
// text; SaveGrid writes the grid as CSV. StyleInfo (the vendor's appearance string) is kept, not applied.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
	public enum BorderStyleEnum
	{
		None = 0
	}
}

namespace C1.Win.C1FlexGrid
{
	public enum FileFormatEnum
	{
		/// <summary>comma-separated text</summary>
		TextComma
	}

	[Flags]
	public enum FileFlags
	{
		/// <summary>also save the fixed (header) row</summary>
		IncludeFixed = 1
	}

	public class C1FlexGrid : DataGridView
	{
		private readonly RowCollection m_rows;
		private readonly ColumnCollection m_cols;
		private string m_columnInfo = "";

		public C1FlexGrid()
		{
			AllowUserToAddRows = false;
			m_rows = new RowCollection(this);
			m_cols = new ColumnCollection(this);
		}

		/// <summary>Row count including the header row 0.</summary>
		public new RowCollection Rows { get { return m_rows; } }

		public ColumnCollection Cols { get { return m_cols; } }

		public new C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum BorderStyle
		{
			get { return (C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum)base.BorderStyle; }
			set { base.BorderStyle = (System.Windows.Forms.BorderStyle)value; }
		}

		public string StyleInfo { get; set; }

		/// <summary>
		/// "count,...,Columns:n{Caption:"text";}\t...": sets the number of columns and the header text of
		/// the columns named.
		/// </summary>
		public string ColumnInfo
		{
			get { return m_columnInfo; }
			set
			{
				m_columnInfo = value ?? "";
				Match count = Regex.Match(m_columnInfo, @"^\s*(\d+)");
				if (count.Success)
					Cols.Count = int.Parse(count.Groups[1].Value);
				foreach (Match m in Regex.Matches(m_columnInfo, @"(\d+)\{Caption:""([^""]*)"";"))
				{
					int col = int.Parse(m.Groups[1].Value);
					if (col < Cols.Count)
						SetData(0, col, m.Groups[2].Value);
				}
			}
		}

		/// <summary>Row 0 sets the column header text, other rows the cell value.</summary>
		public void SetData(int row, int col, object data)
		{
			if (row == 0)
				Columns[col].HeaderText = data == null ? "" : data.ToString();
			else
				base.Rows[row - 1].Cells[col].Value = data;
		}

		/// <summary>Adds a row at the end; the text is split on tabs, one part per column.</summary>
		public void AddItem(string item)
		{
			string[] parts = item.Split('\t');
			int r = base.Rows.Add();
			for (int c = 0; c < parts.Length && c < Columns.Count; c++)
				base.Rows[r].Cells[c].Value = parts[c];
		}

		public void SaveGrid(string fileName, FileFormatEnum format, FileFlags flags)
		{
			StringBuilder sb = new StringBuilder();
			if ((flags & FileFlags.IncludeFixed) != 0)
			{
				for (int c = 0; c < Columns.Count; c++)
					AppendCsv(sb, c, Columns[c].HeaderText);
				sb.Append("\r\n");
			}
			foreach (DataGridViewRow row in base.Rows)
			{
				for (int c = 0; c < Columns.Count; c++)
					AppendCsv(sb, c, Convert.ToString(row.Cells[c].Value));
				sb.Append("\r\n");
			}
			File.WriteAllText(fileName, sb.ToString());
		}

		private static void AppendCsv(StringBuilder sb, int col, string val)
		{
			if (col > 0)
				sb.Append(',');
			if (val.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) >= 0)
				sb.Append('"').Append(val.Replace("\"", "\"\"")).Append('"');
			else
				sb.Append(val);
		}

		internal DataGridViewRowCollection GridRows { get { return base.Rows; } }
	}

	public class RowCollection
	{
		private readonly C1FlexGrid m_grid;

		internal RowCollection(C1FlexGrid grid) { m_grid = grid; }

		/// <summary>Number of rows including the header row 0; setting it drops or adds rows at the end.</summary>
		public int Count
		{
			get { return m_grid.GridRows.Count + 1; }
			set
			{
				int n = Math.Max(value - 1, 0);
				while (m_grid.GridRows.Count > n)
					m_grid.GridRows.RemoveAt(m_grid.GridRows.Count - 1);
				if (m_grid.GridRows.Count < n)
					m_grid.GridRows.Add(n - m_grid.GridRows.Count);
			}
		}

		/// <summary>Height of the rows in pixels.</summary>
		public int DefaultSize
		{
			get { return m_grid.RowTemplate.Height; }
			set { m_grid.RowTemplate.Height = value; }
		}
	}

	public class ColumnCollection
	{
		private readonly C1FlexGrid m_grid;

		internal ColumnCollection(C1FlexGrid grid) { m_grid = grid; }

		/// <summary>Number of columns; setting it drops or adds columns at the end.</summary>
		public int Count
		{
			get { return m_grid.Columns.Count; }
			set
			{
				while (m_grid.Columns.Count > value)
					m_grid.Columns.RemoveAt(m_grid.Columns.Count - 1);
				while (m_grid.Columns.Count < value)
					m_grid.Columns.Add(new DataGridViewTextBoxColumn());
			}
		}
	}
}

// 替身：ComponentOne C1FlexGrid（C1.Win.C1FlexGrid）。没有软件包源提供它，
// 这里在 System.Windows.Forms.DataGridView 上写一个可用的小网格，只含本项目调用的成员。
// 行号同 C1：先是固定行（列标题），数据行从 Rows.Fixed 到 Rows.Count - 1。
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
	public enum AllowMergingEnum { Spill }
	public enum AllowSortingEnum { None }
	public enum KeyActionEnum { None }

	/// <summary>
	/// 单元格样式集合
	/// </summary>
	public class CellStyleCollection
	{
		private string _Styles;
		public CellStyleCollection(string styles)
		{
			_Styles = styles;
		}
	}

	/// <summary>
	/// 网格
	/// </summary>
	public class C1FlexGrid : DataGridView
	{
		#region 定义变量
		private AllowMergingEnum _AllowMerging;
		private AllowSortingEnum _AllowSorting;
		private Image _CellButtonImage;
		private string _ColumnInfo = string.Empty;
		private KeyActionEnum _KeyActionEnter;
		private CellStyleCollection _Styles;
		private RowCollection _Rows;
		private ColumnCollection _Cols;
		#endregion

		public C1FlexGrid()
		{
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			_Rows = new RowCollection(this);
			_Cols = new ColumnCollection(this);
		}

		#region 公开属性
		/// <summary>
		/// In this stub, AllowMerging, AllowSorting, CellButtonImage, ColumnInfo, KeyActionEnter
		/// and Styles are only stored and change nothing. In C1FlexGrid they affect layout and
		/// behaviour; for example, AllowSorting None stops header-click sorting.
		/// </summary>
		public AllowMergingEnum AllowMerging
		{
			get{return _AllowMerging;}
			set{_AllowMerging = value;}
		}
		public AllowSortingEnum AllowSorting
		{
			get{return _AllowSorting;}
			set{_AllowSorting = value;}
		}
		public Image CellButtonImage
		{
			get{return _CellButtonImage;}
			set{_CellButtonImage = value;}
		}
		public string ColumnInfo
		{
			get{return _ColumnInfo;}
			set{_ColumnInfo = value;}
		}
		public KeyActionEnum KeyActionEnter
		{
			get{return _KeyActionEnter;}
			set{_KeyActionEnter = value;}
		}
		public CellStyleCollection Styles
		{
			get{return _Styles;}
			set{_Styles = value;}
		}
		/// <summary>
		/// 是否允许编辑
		/// </summary>
		public bool AllowEditing
		{
			get{return !ReadOnly;}
			set{ReadOnly = !value;}
		}
		/// <summary>
		/// 当前行，置到固定行时结束编辑，值写入数据
		/// </summary>
		public int Row
		{
			get{return CurrentCellAddress.Y + Rows.Fixed;}
			// This stub ignores any value at or past Rows.Fixed and only ends the edit below it,
			// unlike C1FlexGrid, where setting Row moves the cursor to that row.
			set{if (value < Rows.Fixed) LeaveCell();}
		}
		/// <summary>
		/// 当前列（第 0 列为固定列），置到固定列时结束编辑
		/// </summary>
		public int Col
		{
			get{return CurrentCellAddress.X + Cols.Fixed;}
			set{if (value < Cols.Fixed) LeaveCell();}
		}
		public int RowSel
		{
			get{return Row;}
			set{Row = value;}
		}
		public new RowCollection Rows
		{
			get{return _Rows;}
		}
		public ColumnCollection Cols
		{
			get{return _Cols;}
		}
		/// <summary>
		/// 单元格内容，空格为 null
		/// </summary>
		public object this[int row, string columnName]
		{
			get
			{
				object value = base.Rows[row - Rows.Fixed].Cells[columnName].Value;
				return value == DBNull.Value ? null : value;
			}
			set{base.Rows[row - Rows.Fixed].Cells[columnName].Value = value == null ? DBNull.Value : value;}
		}
		#endregion

		private void LeaveCell()
		{
			EndEdit();
			CurrentCell = null;
		}

		protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
		{
			base.OnColumnAdded(e);
			if (e.Column.CellTemplate is DataGridViewTextBoxCell)
				e.Column.CellTemplate = new TextCell();
		}
		protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
		{
			base.OnCellEndEdit(e);
			OnAfterEdit(new RowColEventArgs(e.RowIndex + Rows.Fixed, e.ColumnIndex + Cols.Fixed));
		}
		/// <summary>
		/// 用户编辑完一个单元格，派生类重写
		/// </summary>
		protected virtual void OnAfterEdit(RowColEventArgs e)
		{
		}
	}

	/// <summary>
	/// 文本单元格：清空后值为 DBNull
	/// </summary>
	internal class TextCell : DataGridViewTextBoxCell
	{
		public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
		{
			if (string.Empty.Equals(formattedValue))
				return DBNull.Value;
			return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
		}
	}

	/// <summary>
	/// 行列号（含固定行、列）
	/// </summary>
	public class RowColEventArgs : EventArgs
	{
		private int _Row;
		private int _Col;
		public RowColEventArgs(int row, int col)
		{
			_Row = row;
			_Col = col;
		}
		public int Row
		{
			get{return _Row;}
		}
		public int Col
		{
			get{return _Col;}
		}
	}

	/// <summary>
	/// 行集合，含固定行
	/// </summary>
	public class RowCollection
	{
		private C1FlexGrid _Grid;
		internal RowCollection(C1FlexGrid grid)
		{
			_Grid = grid;
		}
		public int Fixed
		{
			// Rows.Fixed is always 1 and cannot be set in this stub (Cols.Fixed likewise), unlike
			// C1FlexGrid, where the number of fixed rows and columns is settable.
			get{return 1;}
		}
		/// <summary>
		/// 行数；没有列的网格不能有数据行
		/// </summary>
		public int Count
		{
			get{return _Grid.RowCount + Fixed;}
			set{if (_Grid.ColumnCount > 0) _Grid.RowCount = value - Fixed;}
		}
		/// <summary>
		/// 数据行的行高
		/// </summary>
		public int DefaultSize
		{
			get{return _Grid.RowTemplate.Height;}
			set{_Grid.RowTemplate.Height = value;}
		}
		public Row this[int index]
		{
			get{return new Row(_Grid, index < Fixed ? null : ((DataGridView)_Grid).Rows[index - Fixed]);}
		}
	}

	/// <summary>
	/// 行：数据行，或固定行（列标题，此时 _Row 为 null）
	/// </summary>
	public class Row
	{
		private C1FlexGrid _Grid;
		private DataGridViewRow _Row;
		internal Row(C1FlexGrid grid, DataGridViewRow row)
		{
			_Grid = grid;
			_Row = row;
		}
		public bool AllowEditing
		{
			get{return !_Row.ReadOnly;}
		}
		public int Height
		{
			get{return _Row == null ? _Grid.ColumnHeadersHeight : _Row.Height;}
			set{if (_Row == null) _Grid.ColumnHeadersHeight = value; else _Row.Height = value;}
		}
	}

	/// <summary>
	/// 列集合，第 0 列为固定列（行标题）
	/// </summary>
	public class ColumnCollection
	{
		private C1FlexGrid _Grid;
		internal ColumnCollection(C1FlexGrid grid)
		{
			_Grid = grid;
		}
		public int Fixed
		{
			get{return 1;}
		}
		public int Count
		{
			get{return _Grid.ColumnCount + Fixed;}
		}
		public Column this[int index]
		{
			get{return new Column(_Grid.Columns[index - Fixed]);}
		}
		public Column this[string columnName]
		{
			get{return new Column(_Grid.Columns[columnName]);}
		}
		public bool Contains(string columnName)
		{
			return _Grid.Columns.Contains(columnName);
		}
	}

	public class Column
	{
		private DataGridViewColumn _Column;
		internal Column(DataGridViewColumn column)
		{
			_Column = column;
		}
		public string Name
		{
			get{return _Column.Name;}
		}
		public string Caption
		{
			get{return _Column.HeaderText;}
			set{_Column.HeaderText = value;}
		}
		public int Width
		{
			get{return _Column.Width;}
			set{_Column.Width = value;}
		}
		public bool Visible
		{
			get{return _Column.Visible;}
			set{_Column.Visible = value;}
		}
		public bool AllowEditing
		{
			get{return !_Column.ReadOnly;}
			set{_Column.ReadOnly = !value;}
		}
	}
}

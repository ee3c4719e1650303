// 替身：ComponentOne C1FlexGrid（C1.Win.C1FlexGrid）。没有软件包源提供它，
// 这里在 System.Windows.Forms.DataGridView 上写一个可用的小网格，只含本项目调用的成员。
// 行号同 C1：先是固定行（列标题），数据行从 Rows.Fixed 到 Rows.Count - 1。
using System;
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
		#endregion

		public C1FlexGrid()
		{
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			_Rows = new RowCollection(this);
		}

		#region 公开属性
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
			set{if (value < Rows.Fixed) LeaveCell();}
		}
		/// <summary>
		/// 当前列（第 0 列为固定列），置到固定列时结束编辑
		/// </summary>
		public int Col
		{
			get{return CurrentCellAddress.X + 1;}
			set{if (value < 1) LeaveCell();}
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
		public Row this[int index]
		{
			get{return new Row(((DataGridView)_Grid).Rows[index - Fixed]);}
		}
	}

	public class Row
	{
		private DataGridViewRow _Row;
		internal Row(DataGridViewRow row)
		{
			_Row = row;
		}
		public bool AllowEditing
		{
			get{return !_Row.ReadOnly;}
		}
	}
}

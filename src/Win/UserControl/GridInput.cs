/*
 * Input grid built on the flex grid. Assigning GridDataSource adds an optional boolean tick column
 * to the table, binds it, and then hides every column except those listed for GridStylesCode in
 * the GridColumn table of the shared styles data set. Reading GridDataSource first ends pending
 * edits on each DataRow so callers see the user's changes. After each cell edit, CellEditChange
 * reports the grid row and the column name. Most of the other public properties only store values
 * for the screens that use the grid.
 */
using System;
using System.Data;
using System.Drawing;
using C1.Win.C1FlexGrid;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 录入网格
	/// </summary>
	public class GridInput : C1FlexGrid
	{
		#region 网格内容变化事件
		public delegate void RowChangeEventHandler(object sender, RowChangeEventArgs e);
		/// <summary>
		/// 网格内容变化事件参数
		/// </summary>
		public class RowChangeEventArgs : EventArgs
		{
			/// <summary>
			/// Row number in grid terms, which counts the fixed header row, so the first data row
			/// is 1 when one row is fixed.
			/// </summary>
			private int _Row;
			private string _ColumnName;
			public RowChangeEventArgs(int row, string columnName)
			{
				_Row = row;
				_ColumnName = columnName;
			}
			public int Row
			{
				get{return _Row;}
			}
			public string ColumnName
			{
				get{return _ColumnName;}
			}
		}
		/// <summary>
		/// 用户编辑完一个单元格
		/// </summary>
		public event RowChangeEventHandler CellEditChange;
		#endregion

		#region 定义变量
		private string[] _Colmns;
		private bool _CopyOperation;
		private int _DataRows;
		private string _DataTableName = string.Empty;
		private int _OperationState;
		private bool _Print;
		private bool _ReferenceDataOperation;
		private bool _Resume;
		private bool _ReturnData;
		private bool _ShowDelete;
		private bool _ShowErrMessage;
		private bool _ShowFixedRowInput;
		private bool _ShowInsert;
		private bool _ShowSumGrid;
		private DataTable _StylesData;
		private DataTable _StylesDataColmns;
		private DataSet _StylesDatas;
		private Color _SumGridBackColor;
		private string _SumLabel = string.Empty;
		private string _GridStylesCode = string.Empty;
		private string _SelectColumnName = string.Empty;
		private bool _ShowSelectColumn;
		private DataTable _GridDataSource;
		#endregion

		#region 公开属性
		public string[] Colmns
		{
			get{return _Colmns;}
			set{_Colmns = value;}
		}
		public bool CopyOperation
		{
			get{return _CopyOperation;}
			set{_CopyOperation = value;}
		}
		public int DataRows
		{
			get{return _DataRows;}
			set{_DataRows = value;}
		}
		public string DataTableName
		{
			get{return _DataTableName;}
			set{_DataTableName = value;}
		}
		public int OperationState
		{
			get{return _OperationState;}
			set{_OperationState = value;}
		}
		public bool Print
		{
			get{return _Print;}
			set{_Print = value;}
		}
		public bool ReferenceDataOperation
		{
			get{return _ReferenceDataOperation;}
			set{_ReferenceDataOperation = value;}
		}
		public bool Resume
		{
			get{return _Resume;}
			set{_Resume = value;}
		}
		public bool ReturnData
		{
			get{return _ReturnData;}
			set{_ReturnData = value;}
		}
		public bool ShowDelete
		{
			get{return _ShowDelete;}
			set{_ShowDelete = value;}
		}
		public bool ShowErrMessage
		{
			get{return _ShowErrMessage;}
			set{_ShowErrMessage = value;}
		}
		public bool ShowFixedRowInput
		{
			get{return _ShowFixedRowInput;}
			set{_ShowFixedRowInput = value;}
		}
		public bool ShowInsert
		{
			get{return _ShowInsert;}
			set{_ShowInsert = value;}
		}
		public bool ShowSumGrid
		{
			get{return _ShowSumGrid;}
			set{_ShowSumGrid = value;}
		}
		public DataTable StylesData
		{
			get{return _StylesData;}
			set{_StylesData = value;}
		}
		public DataTable StylesDataColmns
		{
			get{return _StylesDataColmns;}
			set{_StylesDataColmns = value;}
		}
		public DataSet StylesDatas
		{
			get{return _StylesDatas;}
			set{_StylesDatas = value;}
		}
		public Color SumGridBackColor
		{
			get{return _SumGridBackColor;}
			set{_SumGridBackColor = value;}
		}
		public string SumLabel
		{
			get{return _SumLabel;}
			set{_SumLabel = value;}
		}
		public string GridStylesCode
		{
			get{return _GridStylesCode;}
			set{_GridStylesCode = value;}
		}
		public string SelectColumnName
		{
			get{return _SelectColumnName;}
			set{_SelectColumnName = value;}
		}
		public bool ShowSelectColumn
		{
			get{return _ShowSelectColumn;}
			set{_ShowSelectColumn = value;}
		}
		/// <summary>
		/// 数据行高
		/// </summary>
		public int RowHeigth
		{
			get{return Rows.DefaultSize;}
			set{Rows.DefaultSize = value;}
		}
		/// <summary>
		/// 固定行高
		/// </summary>
		public int FixedRowHeigth
		{
			// Rows[0] is the first fixed row, the column-header row.
			get{return Rows[0].Height;}
			set{Rows[0].Height = value;}
		}
		/// <summary>
		/// 有数据的行数
		/// </summary>
		public int AvailabilityDataRows
		{
			// For example, a grid bound to 6 data rows with one fixed row has a Count of 7 and
			// gives 6.
			get{return Rows.Count - Rows.Fixed;}
		}
		/// <summary>
		/// 网格数据：按网格外观编码显示列，取回时含用户的修改
		/// </summary>
		public DataTable GridDataSource
		{
			get
			{
				// EndEdit commits each row's proposed values, so a cell still being edited is
				// included in the returned table; a null source is returned as null.
				if (_GridDataSource != null)
					foreach (DataRow dr in _GridDataSource.Rows)
						dr.EndEdit();
				return _GridDataSource;
			}
			set
			{
				_GridDataSource = value;
				// The select column is added to the caller's own table, defaulting to false, and
				// only when ShowSelectColumn is on and no column of that name exists.
				// ShowSelectColumn and SelectColumnName must therefore be set before the table is
				// assigned.
				if (value != null && ShowSelectColumn && !value.Columns.Contains(SelectColumnName))
				{
					DataColumn dcSelect = new DataColumn(SelectColumnName, typeof(bool));
					dcSelect.DefaultValue = false;
					value.Columns.Add(dcSelect);
				}
				// Binding comes first because the styling below works on the columns that the
				// binding generates.
				DataSource = value;
				SetColumnsStyles();
			}
		}
		#endregion

		#region 按外观设置显示列
		private void SetColumnsStyles()
		{
			// Every data column starts hidden, so any column not listed for the styles code stays
			// invisible.
			for (int i = Cols.Fixed; i < Cols.Count; i++)
				Cols[i].Visible = false;
			// The tick column is shown with a fixed caption, a width of 40, and editing allowed.
			if (ShowSelectColumn && Cols.Contains(SelectColumnName))
				ShowColumn(Cols[SelectColumnName], "选择", 40, true);
			// A row applies only if its StylesCode matches and the grid has that column, so listed
			// columns missing from the data are ignored. Only "true" makes a column editable. If a
			// column is listed twice, the later row's settings win, and int.Parse throws on a bad
			// Width.
			foreach (DataRow dr in StaticVariable.StylesDataSet.Tables["GridColumn"].Rows)
				if (dr["StylesCode"].ToString() == GridStylesCode && Cols.Contains(dr["ColumnName"].ToString()))
					ShowColumn(Cols[dr["ColumnName"].ToString()], dr["Caption"].ToString(), int.Parse(dr["Width"].ToString()), dr["Editable"].ToString() == "true");
		}
		private void ShowColumn(Column dc, string sCaption, int iWidth, bool bEditable)
		{
			dc.Visible = true;
			dc.Caption = sCaption;
			dc.Width = iWidth;
			dc.AllowEditing = bEditable;
		}
		#endregion

		protected override void OnAfterEdit(RowColEventArgs e)
		{
			base.OnAfterEdit(e);
			if (CellEditChange != null)
				CellEditChange(this, new RowChangeEventArgs(e.Row, Cols[e.Col].Name));
		}
	}
}

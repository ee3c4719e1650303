/*
 * Base form for bills made of header input controls and one detail grid. On load it builds the
 * controls from a style code, records the grid's name and forwards the grid's cell edit events.
 * GetBillData packs the header row and a copy of the grid table into one DataSet, SaveOperation
 * sends tables to the server behind a Parameter table, and BillBrowseData writes a result's header
 * row back into the text boxes. Setting OperationState raises OperationStateChange for listeners.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 单据窗体基类：表头录入控件和表体网格
	/// </summary>
	public class FrmBill : FrmBaseInput
	{
		#region 定义变量
		public ImageList imageListBase;
		public ToolBar toolBarBase;
		private string _InputTextStylesCode = string.Empty;
		private string _ServerInsertOperationObjectCode = string.Empty;
		private string _ServerQueryOperationObjectCode = string.Empty;
		private string _GridInputName = string.Empty;
		private int _OperationState;
		private DataTable _QueryCondition;
		#endregion

		/// <summary>
		/// 操作状态改变
		/// </summary>
		public event EventHandler OperationStateChange;
		/// <summary>
		/// 表体网格内容变化
		/// </summary>
		public event GridInput.RowChangeEventHandler InputGridCellEditChange;

		public FrmBill()
		{
			imageListBase = new ImageList();
			toolBarBase = new ToolBar();
			toolBarBase.Appearance = ToolBarAppearance.Flat;
			toolBarBase.ImageList = imageListBase;
			Controls.Add(toolBarBase);
			KeyPreview = true;
		}

		#region 公开属性
		/// <summary>
		/// 表头、表体外观编码
		/// </summary>
		public string InputTextStylesCode
		{
			get{return _InputTextStylesCode;}
			set{_InputTextStylesCode = value;}
		}
		/// <summary>
		/// Server端进行插入操作的对象代码
		/// </summary>
		public string ServerInsertOperationObjectCode
		{
			get{return _ServerInsertOperationObjectCode;}
			set{_ServerInsertOperationObjectCode = value;}
		}
		/// <summary>
		/// Server端进行查询操作的对象代码
		/// </summary>
		public string ServerQueryOperationObjectCode
		{
			get{return _ServerQueryOperationObjectCode;}
			set{_ServerQueryOperationObjectCode = value;}
		}
		/// <summary>
		/// 表体网格名称
		/// </summary>
		public string GridInputName
		{
			get{return _GridInputName;}
			set{_GridInputName = value;}
		}
		/// <summary>
		/// 操作状态：0 浏览，2 新增
		/// </summary>
		public int OperationState
		{
			get{return _OperationState;}
			set
			{
				// The field is stored before the event fires, so handlers that read OperationState
				// see the new value; the event fires even when the value is unchanged.
				_OperationState = value;
				if (OperationStateChange != null)
					OperationStateChange(this, EventArgs.Empty);
			}
		}
		/// <summary>
		/// 查询条件
		/// </summary>
		public DataTable QueryCondition
		{
			get{return _QueryCondition;}
			set{_QueryCondition = value;}
		}
		/// <summary>
		/// 单据数据：表头(一行)和表体网格的表
		/// </summary>
		public DataSet GetBillData
		{
			get
			{
				DataSet dsBill = new DataSet();
				dsBill.Tables.Add(InputTextTable("BillHead"));
				// Copy gives the bill its own table, so later grid edits don't alter it, and
				// Tables.Add would throw for a table that already belongs to another DataSet.
				dsBill.Tables.Add(((GridInput)FindControl(GridInputName)).GridDataSource.Copy());
				return dsBill;
			}
		}
		#endregion

		protected override void OnLoad(EventArgs e)
		{
			// The controls must exist before the loop scans them; if there are several grids, each
			// gets the forwarding handler but the last one found becomes GridInputName.
			CreateInputControls(InputTextStylesCode);
			foreach (Control c in InputControls)
			{
				if (c is GridInput)
				{
					GridInputName = c.Name;
					((GridInput)c).CellEditChange += new GridInput.RowChangeEventHandler(InputGrid_CellEditChange);
				}
			}
			base.OnLoad(e);
		}

		private void InputGrid_CellEditChange(object sender, GridInput.RowChangeEventArgs e)
		{
			// Re-raises the event with the grid as sender, so form code subscribes once without
			// reaching into the grid.
			if (InputGridCellEditChange != null)
				InputGridCellEditChange(sender, e);
		}

		#region 单据操作
		/// <summary>
		/// 单据数据检查：表体没有数据时提示并返回 false
		/// </summary>
		public bool BillDataValidity()
		{
			GridInput grid = (GridInput)FindControl(GridInputName);
			grid.Row = 0;
			// Only the detail row count is checked; the header fields are not validated here.
			if (grid.AvailabilityDataRows == 0)
			{
				MessageWindow.Show("表体没有数据！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}
		/// <summary>
		/// 保存：在服务器上执行对象代码
		/// </summary>
		public bool SaveOperation(string objectCode, DataSet ds, ref DataSet outDataSet)
		{
			DataSet dsIn = new AccessDataSet().CreatInDataSet(objectCode);
			// The copies go in after the Parameter table, so the server gets Parameter first and
			// then the caller's tables in order, and ds itself is left untouched; a table named
			// Parameter in ds would make Add throw.
			foreach (DataTable dt in ds.Tables)
				dsIn.Tables.Add(dt.Copy());
			return StaticVariable.sZENLEREXWebService.Execute(dsIn, ref outDataSet);
		}
		/// <summary>
		/// 清空表头和表体
		/// </summary>
		public void BillInputControlResume()
		{
			InputControlResume();
		}
		/// <summary>
		/// 显示单据：表头取第一个表第一行的同名列，flag 为真时转为浏览状态
		/// </summary>
		public void BillBrowseData(DataSet ds, bool flag)
		{
			// Throws if ds has no tables or its first table has no rows; only TextBox controls
			// whose Name matches a column are filled, and all other controls keep their text.
			DataRow drHead = ds.Tables[0].Rows[0];
			foreach (Control c in InputControls)
				if (c is TextBox && drHead.Table.Columns.Contains(c.Name))
					c.Text = drHead[c.Name].ToString();
			if (flag)
				OperationState = 0;
		}
		#endregion
	}
}

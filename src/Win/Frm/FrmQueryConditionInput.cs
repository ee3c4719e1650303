/*
 * Base dialog for entering query conditions: on load it builds input controls from a style code,
 * and CreateQueryConditionString turns them into the DataSet read through QueryCondition. Text
 * inputs must be non-empty, while a grid contributes only its ticked rows.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 录入查询条件窗口基类
	/// </summary>
	public class FrmQueryConditionInput : FrmBaseInput
	{
		#region 定义变量
		protected XPButton DefaultButton;
		protected XPButton OkButton;
		private string _InputControlsStylesCode = string.Empty;
		private DataSet _QueryCondition;
		#endregion

		public FrmQueryConditionInput()
		{
			DefaultButton = new XPButton();
			DefaultButton.Text = "默认";
			DefaultButton.Location = new Point(264, 56);
			OkButton = new XPButton();
			OkButton.Text = "确定";
			OkButton.Location = new Point(264, 88);
			Controls.Add(DefaultButton);
			Controls.Add(OkButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
		}

		#region 公开属性
		/// <summary>
		/// 录入控件外观编码
		/// </summary>
		public string InputControlsStylesCode
		{
			get{return _InputControlsStylesCode;}
			set{_InputControlsStylesCode = value;}
		}
		/// <summary>
		/// 查询条件：QueryCondition(一行，每个文本录入一列)和 Table1(网格中选中的行)；未确定时为 null
		/// </summary>
		public DataSet QueryCondition
		{
			get{return _QueryCondition;}
		}
		#endregion

		protected override void OnLoad(EventArgs e)
		{
			CreateInputControls(InputControlsStylesCode);
			base.OnLoad(e);
		}

		/// <summary>
		/// 组查询条件，有未录入的条件时提示并返回 false
		/// </summary>
		public bool CreateQueryConditionString()
		{
			DataSet dsQueryCondition = new DataSet();
			foreach (Control c in InputControls)
			{
				if (c is GridInput)
				{
					GridInput grid = (GridInput)c;
					grid.Row = 0;
					DataTable dtGrid = grid.GridDataSource;
					// Clone copies only the schema, so Table1 starts empty with the grid's columns
					// and the rows are imported one by one; for example, three grid rows with two
					// ticked give Table1 two rows.
					DataTable dtTable1 = dtGrid.Clone();
					dtTable1.TableName = "Table1";
					foreach (DataRow dr in dtGrid.Rows)
						if (true.Equals(dr[grid.SelectColumnName]))
							dtTable1.ImportRow(dr);
					dsQueryCondition.Tables.Add(dtTable1);
				}
				else if (c.Text.Trim() == string.Empty)
				{
					// Stops at the first empty text input, so _QueryCondition keeps its earlier
					// value (null before the first success); the control's Tag is put in front of
					// the message.
					MessageWindow.Show(c.Tag + "不能为空！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					c.Focus();
					return false;
				}
			}
			dsQueryCondition.Tables.Add(InputTextTable("QueryCondition"));
			_QueryCondition = dsQueryCondition;
			return true;
		}
	}
}

/*
 * Collects the query condition for the product cost adjustment screen. On load it asks the web
 * service for the warehouse list, shows it in a grid with a checkable Select column, and fills the
 * accounting year and period fields. OK closes the dialog only after CreateQueryConditionString
 * succeeds, and the list form then reads the QueryCondition and Table1 tables from it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.Common;
using C1.Win.C1FlexGrid;

namespace ZENLEREX.Client.Chhs
{
	/// <summary>
	/// 产品成本调整录入查询条件窗口
	/// </summary>
	public class Chhs_ProductCostQc : FrmQueryConditionInput
	{
		private ZENLEREX.Win.UserControl.XPButton AllClearButton;
		private ZENLEREX.Win.UserControl.XPButton AllSelectButton;

		private System.ComponentModel.Container components = null;

		public Chhs_ProductCostQc()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )			
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.AllClearButton = new ZENLEREX.Win.UserControl.XPButton();
			this.AllSelectButton = new ZENLEREX.Win.UserControl.XPButton();
			this.SuspendLayout();
			// 
			// DefaultButton
			// 
			this.DefaultButton.Name = "DefaultButton";
			this.DefaultButton.Click += new System.EventHandler(this.DefaultButton_Click);
			// 
			// OkButton
			// 
			this.OkButton.Name = "OkButton";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// AllClearButton
			// 
			this.AllClearButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Ellipse;
			this.AllClearButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Silver;
			this.AllClearButton.Location = new System.Drawing.Point(88, 88);
			this.AllClearButton.Name = "AllClearButton";
			this.AllClearButton.OperationState = 0;
			this.AllClearButton.StateAdd = false;
			this.AllClearButton.StateBrowse = false;
			this.AllClearButton.StateUpdate = false;
			this.AllClearButton.TabIndex = 12;
			this.AllClearButton.Text = "全清";
			this.AllClearButton.Click += new System.EventHandler(this.AllClearButton_Click);
			// 
			// AllSelectButton
			// 
			this.AllSelectButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Ellipse;
			this.AllSelectButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Silver;
			this.AllSelectButton.Location = new System.Drawing.Point(176, 56);
			this.AllSelectButton.Name = "AllSelectButton";
			this.AllSelectButton.OperationState = 0;
			this.AllSelectButton.StateAdd = false;
			this.AllSelectButton.StateBrowse = false;
			this.AllSelectButton.StateUpdate = false;
			this.AllSelectButton.TabIndex = 13;
			this.AllSelectButton.Text = "全选";
			this.AllSelectButton.Click += new System.EventHandler(this.AllSelectButton_Click);
			// 
			// Chhs_ProductCostQc
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(346, 229);
			this.Controls.Add(this.AllSelectButton);
			this.Controls.Add(this.AllClearButton);
			this.InputControlsStylesCode = "Chhs_ProductCostQc";
			this.Name = "Chhs_ProductCostQc";
			this.StateExplain = false;
			this.Text = "产品成本调整查询条件";
			this.Load += new System.EventHandler(this.Chhs_ProductCostQc_Load);
			this.Controls.SetChildIndex(this.AllClearButton, 0);
			this.Controls.SetChildIndex(this.AllSelectButton, 0);
			this.Controls.SetChildIndex(this.DefaultButton, 0);
			this.Controls.SetChildIndex(this.OkButton, 0);
			this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// Restores the inputs and reloads the grid, so the year and period fields are filled
		/// again.
		/// </summary>
		private void DefaultButton_Click(object sender, System.EventArgs e)
		{
			InputControlResume();
			RefreshGrid();
		}
		private void OkButton_Click(object sender, System.EventArgs e)
		{
			// The dialog stays open while building the condition fails.
			if(CreateQueryConditionString())			
			{
				Close();
			}
		}
		private void Chhs_ProductCostQc_Load(object sender, System.EventArgs e)
		{
			RefreshGrid();
		}

		/// <summary>
		/// Binds ReturnTable to the grid and copies year, period and year-period from the first row
		/// of ReturnTableKjYearPeriod into their text controls; on failure it shows the Exception
		/// table's message.
		/// </summary>
		private void RefreshGrid()
		{
			GridInput _GridInput=(GridInput)FindControl("Grid");

			AccessDataSet DataSetClass=new AccessDataSet();
			DataSet dsSource = DataSetClass.CreatInDataSet("Chhs_ProductCost_WareHouse");
			DataSet Extant = null;
			if(StaticVariable.sZENLEREXWebService.Execute(dsSource,ref Extant) == true )
			{
				if(FindControl("Grid") != null)
				{
					_GridInput.SelectColumnName = "Select";
					_GridInput.ShowSelectColumn = true;
					
					_GridInput.GridDataSource=Extant.Tables["ReturnTable"];
					//会计年
					FindControl("KjYear").Text=Extant.Tables["ReturnTableKjYearPeriod"].Rows[0]["KjYear"].ToString();
					//会计期
					FindControl("Period").Text=Extant.Tables["ReturnTableKjYearPeriod"].Rows[0]["Period"].ToString();
					//会计年期
					FindControl("KjYearPeriod").Text=Extant.Tables["ReturnTableKjYearPeriod"].Rows[0]["KjYearPeriod"].ToString();
				}	

			}
			else
			{
				dsSource.Dispose();
				MessageWindow.Show(Extant.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		private void AllClearButton_Click(object sender, System.EventArgs e)
		{
			GridInput _GridInput=(GridInput)FindControl("Grid");
			
			// Unchecks Select in each data row from the top and stops at the first row that is not
			// editable; rows after it keep their state.
			for(int i=_GridInput.Rows.Fixed;i<_GridInput.Rows.Count;i++)
			{
				if(!_GridInput.Rows[i].AllowEditing)
				{
					return;
				}
				_GridInput[i,"Select"] = false;
			}
		}

		private void AllSelectButton_Click(object sender, System.EventArgs e)
		{
			GridInput _GridInput=(GridInput)FindControl("Grid");
			
			// Checks Select in each data row from the top, with the same stop at the first row
			// that is not editable.
			for(int i=_GridInput.Rows.Fixed;i<_GridInput.Rows.Count;i++)
			{
				if(!_GridInput.Rows[i].AllowEditing)
				{
					return;
				}
				_GridInput[i,"Select"] = true;
			}
		}
	}
}

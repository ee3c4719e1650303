/*
 * Runs a product cost adjustment screen on the FrmBill base: it gets a query condition from the
 * Chhs_ProductCostQc dialog, loads matching rows from the web service into the input grid,
 * recalculates price, amount and difference per row as cells change, and sends the edited rows
 * back. QueryCondition and Table1 hold the condition from the dialog and go with every query and
 * save request. OperationState drives which toolbar buttons are enabled, through ToolState.
 * iSaveFlag records unsaved edits, and iShowFlag makes the dialog open by itself on first
 * activation.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using C1.Win.C1FlexGrid;

using ZENLEREX.Win.Frm;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Client.Chhs
{
	/// <summary>
	/// 产品成本调整
	/// </summary>
	public class Chhs_ProductCostList : FrmBill
	{
		private System.Windows.Forms.ToolBarButton AddButton;
		private System.Windows.Forms.ToolBarButton UpdateButton;
		private System.Windows.Forms.ToolBarButton DelButton;
		private System.Windows.Forms.ToolBarButton SaveButton;
		private System.Windows.Forms.ToolBarButton QuitButton;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton HeadRowButton;
		private System.Windows.Forms.ToolBarButton TopRowButton;
		private System.Windows.Forms.ToolBarButton DownRowButton;
		private System.Windows.Forms.ToolBarButton EndRowButton;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton ExitButton;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton AbandonCheckButton;
		private System.Windows.Forms.ToolBarButton CheckButton;
		private System.Windows.Forms.ToolBarButton SysHelpButton;
		private System.Windows.Forms.ToolBarButton QuoteButton;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton QueryButton;
		private System.Windows.Forms.ToolBarButton toolBarButton5;

		/// <summary>
		/// Every ChangeGridRowCol call sets it to 1, including the recalculation after each query;
		/// only a successful save sets it back to 0.
		/// </summary>
		private int iSaveFlag=0;//保存判断标志，0--表示不需要保存，1--表示需要保存
		/// <summary>
		/// Second condition table taken from the query dialog, sent alongside QueryCondition on
		/// every query and save.
		/// </summary>
		private System.Data.DataTable Table1;
		/// <summary>
		/// Load sets it to 0 so the first Activated opens the dialog; after that it stays 1.
		/// </summary>
		private int iShowFlag;//显示'查询条件'窗口标志,0-显示,1-不显示

		private System.ComponentModel.IContainer components = null ;

		public Chhs_ProductCostList()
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
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows 窗体设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Chhs_ProductCostList));
			this.AddButton = new System.Windows.Forms.ToolBarButton();
			this.UpdateButton = new System.Windows.Forms.ToolBarButton();
			this.DelButton = new System.Windows.Forms.ToolBarButton();
			this.SaveButton = new System.Windows.Forms.ToolBarButton();
			this.QuitButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.HeadRowButton = new System.Windows.Forms.ToolBarButton();
			this.TopRowButton = new System.Windows.Forms.ToolBarButton();
			this.DownRowButton = new System.Windows.Forms.ToolBarButton();
			this.EndRowButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.ExitButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.AbandonCheckButton = new System.Windows.Forms.ToolBarButton();
			this.CheckButton = new System.Windows.Forms.ToolBarButton();
			this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
			this.QuoteButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.QueryButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					this.QueryButton,
																					this.toolBarButton5,
																					this.AddButton,
																					this.UpdateButton,
																					this.DelButton,
																					this.SaveButton,
																					this.QuitButton,
																					this.toolBarButton3,
																					this.QuoteButton,
																					this.toolBarButton4,
																					this.CheckButton,
																					this.AbandonCheckButton,
																					this.toolBarButton1,
																					this.HeadRowButton,
																					this.TopRowButton,
																					this.DownRowButton,
																					this.EndRowButton,
																					this.toolBarButton2,
																					this.SysHelpButton,
																					this.ExitButton});
			this.toolBarBase.ButtonSize = new System.Drawing.Size(27, 26);
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.Size = new System.Drawing.Size(678, 43);
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarBase_ButtonClick);
			// 
			// AddButton
			// 
			this.AddButton.ImageIndex = 3;
			this.AddButton.Tag = "AddButton";
			this.AddButton.Text = "新增";
			this.AddButton.ToolTipText = "新增一张单据(F5)";
			this.AddButton.Visible = false;
			// 
			// UpdateButton
			// 
			this.UpdateButton.ImageIndex = 1;
			this.UpdateButton.Tag = "UpdateButton";
			this.UpdateButton.Text = "修改";
			this.UpdateButton.ToolTipText = "修改当前单据(F3)";
			this.UpdateButton.Visible = false;
			// 
			// DelButton
			// 
			this.DelButton.ImageIndex = 3;
			this.DelButton.Tag = "DelButton";
			this.DelButton.Text = "删除";
			this.DelButton.Visible = false;
			// 
			// SaveButton
			// 
			this.SaveButton.ImageIndex = 2;
			this.SaveButton.Tag = "SaveButton";
			this.SaveButton.Text = "保存";
			this.SaveButton.ToolTipText = "保存单据(F6)";
			// 
			// QuitButton
			// 
			this.QuitButton.ImageIndex = 10;
			this.QuitButton.Tag = "QuitButton";
			this.QuitButton.Text = "放弃";
			this.QuitButton.Visible = false;
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Pushed = true;
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// HeadRowButton
			// 
			this.HeadRowButton.ImageIndex = 8;
			this.HeadRowButton.Tag = "HeadRowButton";
			this.HeadRowButton.Text = "首张";
			this.HeadRowButton.ToolTipText = "定位首张单据(Ctrl+Home)";
			this.HeadRowButton.Visible = false;
			// 
			// TopRowButton
			// 
			this.TopRowButton.ImageIndex = 9;
			this.TopRowButton.Tag = "TopRowButton";
			this.TopRowButton.Text = "上张";
			this.TopRowButton.ToolTipText = "定位上张单据(Ctrl+PageUp)";
			this.TopRowButton.Visible = false;
			// 
			// DownRowButton
			// 
			this.DownRowButton.ImageIndex = 10;
			this.DownRowButton.Tag = "DownRowButton";
			this.DownRowButton.Text = "下张";
			this.DownRowButton.ToolTipText = "定位下张单据(Ctrl+PageDown)";
			this.DownRowButton.Visible = false;
			// 
			// EndRowButton
			// 
			this.EndRowButton.ImageIndex = 11;
			this.EndRowButton.Tag = "EndRowButton";
			this.EndRowButton.Text = "末张";
			this.EndRowButton.ToolTipText = "定位末张单据(Ctrl+End)";
			this.EndRowButton.Visible = false;
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Pushed = true;
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton2.Visible = false;
			// 
			// ExitButton
			// 
			this.ExitButton.ImageIndex = 13;
			this.ExitButton.Tag = "ExitButton";
			this.ExitButton.Text = "退出";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton3.Visible = false;
			// 
			// AbandonCheckButton
			// 
			this.AbandonCheckButton.ImageIndex = 6;
			this.AbandonCheckButton.Tag = "AbandonCheckButton";
			this.AbandonCheckButton.Text = "弃审";
			this.AbandonCheckButton.Visible = false;
			// 
			// CheckButton
			// 
			this.CheckButton.ImageIndex = 5;
			this.CheckButton.Tag = "CheckButton";
			this.CheckButton.Text = "审核";
			this.CheckButton.Visible = false;
			// 
			// SysHelpButton
			// 
			this.SysHelpButton.ImageIndex = 12;
			this.SysHelpButton.Tag = "SysHelpButton";
			this.SysHelpButton.Text = "帮助";
			this.SysHelpButton.ToolTipText = "系统帮助信息(F1)";
			// 
			// QuoteButton
			// 
			this.QuoteButton.ImageIndex = 16;
			this.QuoteButton.Tag = "QuoteButton";
			this.QuoteButton.Text = "引用";
			this.QuoteButton.Visible = false;
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton4.Visible = false;
			// 
			// QueryButton
			// 
			this.QueryButton.ImageIndex = 16;
			this.QueryButton.Tag = "QueryButton";
			this.QueryButton.Text = "查询";
			this.QueryButton.ToolTipText = "录入查询条件";
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// Chhs_ProductCostList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(680, 403);
			this.InputTextStylesCode = "Chhs_ProductCost";
			this.Name = "Chhs_ProductCostList";
			this.ServerInsertOperationObjectCode = "Chhs_ProductCost_Insert";
			this.ServerQueryOperationObjectCode = "Chhs_ProductCost_Query";
			this.Text = "FrmBill---新增";
			this.InputGridCellEditChange += new ZENLEREX.Win.UserControl.GridInput.RowChangeEventHandler(this.Chhs_ProductCostList_InputGridCellEditChange);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Chhs_ProductCostList_KeyDown);
			this.OperationStateChange += new System.EventHandler(this.Chhs_ProductCostList_OperationStateChange);
			this.Activated += new System.EventHandler(this.Chhs_ProductCostList_Activated);
			this.Load += new System.EventHandler(this.Chhs_ProductCostList_Load);

		}
		#endregion
		

		/// <summary>
		/// Only states 0 and 2 are handled; any other value leaves the buttons as they were. Runs
		/// on Load and on every OperationStateChange.
		/// </summary>
		private void ToolState()
		{
			switch(OperationState)
			{
				case 0:		//Browse
					AddButton.Enabled = false;
					UpdateButton.Enabled = false;
					DelButton.Enabled = false;
					SaveButton.Enabled = true;
					QuitButton.Enabled = true;
					HeadRowButton.Enabled = false;
					TopRowButton.Enabled = false;
					DownRowButton.Enabled = false;
					EndRowButton.Enabled = false;
					CheckButton.Enabled = false;
					AbandonCheckButton.Enabled = false;
					QuoteButton.Enabled = true;
					QueryButton.Enabled = true;
					break;

				case 2:   //Add
					AddButton.Enabled = true;
					UpdateButton.Enabled = false;
					DelButton.Enabled = false;
					SaveButton.Enabled = false;
					QuitButton.Enabled = false;
					HeadRowButton.Enabled = false;
					TopRowButton.Enabled = false;
					DownRowButton.Enabled = false;
					EndRowButton.Enabled = false;
					CheckButton.Enabled = false;
					AbandonCheckButton.Enabled = false;
					QuoteButton.Enabled = false;
					QueryButton.Enabled = false;
					break;
			}
		}

		private void SaveButtonOperation()
		{
			// Nothing is sent unless an edit or recalculation has marked the grid dirty; a failed
			// validation also returns silently.
			if (iSaveFlag == 0) return;

			if (!BillDataValidity()) return;
          
			DataSet Extant = null;         
			DataSet ds = GetBillData;
			GridInput _inputGrid=(GridInput)FindControl(GridInputName);
			_inputGrid.RowSel=0;

			// Copies are needed because a DataTable can belong to only one DataSet, so adding the
			// form's own tables would throw; the server gets the bill data plus the condition
			// tables the rows were loaded with.
			ds.Tables.Add(this.QueryCondition.Copy());
			ds.Tables.Add(this.Table1.Copy());

			// On failure the message comes from the first row of the first returned table, and the
			// dirty flag stays set.
			if (SaveOperation(this.ServerInsertOperationObjectCode,ds,ref Extant))
				iSaveFlag = 0;
			else
				MessageWindow.Show(Extant.Tables[0].Rows[0]["Message"].ToString(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
		}

		private void QuitButtonOperation()
		{
			// Returns to state 0 and restores the inputs, then reloads and recalculates the rows
			// if a query has already run.
			OperationState = 0;
			BillInputControlResume();
			if(QueryCondition != null)
			{
				BrowseOperation();
				UpdateInputControlStateData();
			}
		}

		/// <summary>
		/// True opens the condition dialog modally; false just reruns the browse with the condition
		/// already held.
		/// </summary>
		private void QueryButtonOperation(bool bShowDialog)
		{
			if(bShowDialog)
			{
				iShowFlag = 1;
				Chhs_ProductCostQc frmQueryConditionInput = new Chhs_ProductCostQc();
				frmQueryConditionInput.ShowDialog();

				// If the dialog returns no condition set, the previous condition and grid contents
				// are kept.
				if(frmQueryConditionInput.QueryCondition != null)
				{
					QueryCondition=frmQueryConditionInput.QueryCondition.Tables["QueryCondition"].Copy();
					Table1 = frmQueryConditionInput.QueryCondition.Tables["Table1"].Copy();
					
					if(QueryCondition != null)
					{
						BrowseOperation();
						UpdateInputControlStateData();
					}
				}
			}
			else
			{				
				if(QueryCondition != null)
					BrowseOperation();
			}	
		}

		/// <summary>
		/// Builds a request for the query operation code, appends copies of both condition tables
		/// and runs it through the web service.
		/// </summary>
		private void BrowseOperation()
		{
			DataSet ExtantDataSet=null;
			AccessDataSet DataSetClass=new AccessDataSet();
			DataSet dsQuery = DataSetClass.CreatInDataSet(this.ServerQueryOperationObjectCode);
			dsQuery.Tables.Add(this.QueryCondition.Copy());
			dsQuery.Tables.Add(Table1.Copy());
			if( StaticVariable.sZENLEREXWebService.Execute(dsQuery,ref ExtantDataSet) == true ) 
			{
				GridInput _inputGrid=(GridInput)FindControl(GridInputName);
				_inputGrid.ReferenceDataOperation = true;
				// The result table at index 1 is bound while the grid's ReferenceDataOperation
				// flag is raised, and the flag is lowered right after.
				_inputGrid.GridDataSource = ExtantDataSet.Tables[1];
				_inputGrid.ReferenceDataOperation = false;

				BillBrowseData(ExtantDataSet,true);
			}
			else 
			{
				// On failure in state 2 the inputs are restored; a message is shown only when the
				// service returned a dataset, taken from its Exception table.
				if(OperationState == 2)
				{
					BillInputControlResume();
				}
				if(ExtantDataSet != null)
					MessageWindow.Show(ExtantDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Recomputes price and difference for each non-fixed row from its FactInMoney; with only
		/// fixed rows nothing runs and the dirty flag is unchanged.
		/// </summary>
		private void UpdateInputControlStateData()
		{
			GridInput _inputGrid=(GridInput)FindControl(GridInputName);

			for(int i = _inputGrid.Rows.Fixed; i < _inputGrid.Rows.Count; i++)
			{
				ChangeGridRowCol(_inputGrid,i,"FactInMoney");
			}
		}
		

		private void toolBarBase_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Buttons without a Tag, such as separators, are ignored, and a denied permission
			// check stops the click before any action.
			if(e.Button.Tag == null) return;
			if(!SecurityOperation(sender,e.Button.Tag.ToString()))
				return;

			switch(e.Button.Tag.ToString())
			{
				case "AddButton":
					// Switching to state 0 enables saving through ToolState, and the recalculation
					// marks the rows dirty.
					OperationState = 0;
					UpdateInputControlStateData();
					break;
				case "QuitButton":
					QuitButtonOperation();
					break;
				case "SaveButton":
					SaveButtonOperation();
					break;
				case "SysHelpButton":
					// Help is forwarded as an F1 keystroke.
					System.Windows.Forms.SendKeys.Send("{F1}");
					break;
				case "ExitButton":
					Close();
					break;
				case "QueryButton":
					QueryButtonOperation(true);
					break;
			}
		}

		private void  Chhs_ProductCostList_Load(object sender, System.EventArgs e)
		{
			ToolState();
			iShowFlag = 0;
			Text="产品成本调整";
		}

		private void Chhs_ProductCostList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				// F5 mirrors the add button but does no row recalculation; F6 saves only while
				// Save is enabled, which ToolState allows in state 0.
				case Keys.F5://新增
					if(AddButton.Enabled)
					{
						if(!SecurityOperation(sender,AddButton.Tag.ToString()))
							return;
						OperationState = 0;
					}
					break;
				case Keys.F6://保存
					if(SaveButton.Enabled)
						SaveButtonOperation();
					break;
			}
		}

		/// <summary>
		/// A blank tag passes; add, update and delete check the edit code, check and abandon-check
		/// check the check code, and any other tag passes.
		/// </summary>
		private bool SecurityOperation(object sender,string KeyString)
		{
			if(KeyString.Trim() == "")
				return true;
			string AddCode="Chhs_AdjustPlanPrice_Edit";
			string CheckCode="Chhs_AdjustPlanPrice_Check";
			switch(KeyString)
			{
				case "AddButton":
					return CommonFunction.Security(AddCode);
				case "UpdateButton":
					return CommonFunction.Security(AddCode);
				case "DelButton":
					return CommonFunction.Security(AddCode);
				case "CheckButton":
					return CommonFunction.Security(CheckCode);
				case "AbandonCheckButton":
					return CommonFunction.Security(CheckCode);
			}
			return true;	
		}

		private void Chhs_ProductCostList_OperationStateChange(object sender, System.EventArgs e)
		{
			ToolState();
		}

		/// <summary>
		/// Any column sets the dirty flag, but only FactPrice and FactInMoney trigger
		/// recalculation. Empty cells count as zero, and non-numeric text makes decimal.Parse
		/// throw.
		/// </summary>
		private void ChangeGridRowCol(GridInput _GridInput,int iRow,string sColName)
		{
			iSaveFlag = 1;

			if(sColName == "FactPrice")
			{
				decimal FactInQuantity= new decimal(0);//出库数量
				if(_GridInput[iRow,"FactInQuantity"] != null)
					FactInQuantity = decimal.Parse(_GridInput[iRow,"FactInQuantity"].ToString());

				decimal FactPrice= new decimal(0);//重算后单价
				if(_GridInput[iRow,"FactPrice"] != null)
					FactPrice = decimal.Parse(_GridInput[iRow,"FactPrice"].ToString());
				
				// Amount is quantity times price, rounded by MoneyDeci, and a zero result is
				// written as an empty cell; for example quantity 4 at price 2.5 gives 10.
				decimal FactInMoney = CommonFunction.MoneyDeci(FactInQuantity * FactPrice);
				if( FactInMoney != 0 )
				{
					_GridInput[iRow,"FactInMoney"] = FactInMoney;
				}				
				else
				{
					_GridInput[iRow,"FactInMoney"] = null;
					_GridInput[iRow,"ChhsPMoney"] = FactInMoney;
				}

				_GridInput[iRow,"DiffMoney"] = null;//差异类型
				_GridInput[iRow,"ChhsPMoney"] = null;//调整金额
			}
			
			if(sColName == "FactInMoney")
			{
				decimal FactInQuantity= new decimal(0);//出库数量
				if(_GridInput[iRow,"FactInQuantity"] != null)
					FactInQuantity = decimal.Parse(_GridInput[iRow,"FactInQuantity"].ToString());

				decimal FactInMoney= new decimal(0);//重算后金额
				if(_GridInput[iRow,"FactInMoney"] != null)
					FactInMoney = decimal.Parse(_GridInput[iRow,"FactInMoney"].ToString());
				
				decimal DiffMoney = new decimal(0);//差异类型
				if(_GridInput[iRow,"DiffMoney"] != null)
					DiffMoney = decimal.Parse(_GridInput[iRow,"DiffMoney"].ToString());
				
				// A zero quantity clears the price instead of dividing, and leaves the DiffMoney
				// cell untouched.
				if(FactInQuantity == 0)
				{
					_GridInput[iRow,"FactPrice"] = null;
				}
				else
				{
					// DiffMoney is what rounding the price loses once it is multiplied back:
					// amount 10 over quantity 4 gives 2.5, 2.5 times 4 returns 10 if the rounding
					// keeps 2.5, and the difference 0 clears the cell.
					decimal FactPrice = CommonFunction.UnitPriceDeci(FactInMoney / FactInQuantity);

					DiffMoney = FactInMoney - CommonFunction.MoneyDeci(FactPrice * FactInQuantity);

					if( FactPrice != 0 )
					{
						_GridInput[iRow,"FactPrice"] = FactPrice;
					}				
					else
					{
						_GridInput[iRow,"FactPrice"] = null;
					}

					if( DiffMoney != 0 )
					{
						_GridInput[iRow,"DiffMoney"] = DiffMoney;
					}				
					else
					{
						_GridInput[iRow,"DiffMoney"] = null;
					}
				}

			}
		}
		
		private void Chhs_ProductCostList_InputGridCellEditChange(object sender, ZENLEREX.Win.UserControl.GridInput.RowChangeEventArgs e)
		{
			GridInput _GridInput = (GridInput)sender;
			// Edit events with an empty column name are ignored.
			if(e.ColumnName != "")
				ChangeGridRowCol(_GridInput,e.Row,e.ColumnName);
		}

		private void Chhs_ProductCostList_Activated(object sender, System.EventArgs e)
		{
			// Only the first activation after Load opens the dialog; later activations leave it
			// closed.
			if(iShowFlag == 0)
			{
				QueryButtonOperation(true);
				iShowFlag = 1;
			}
		}

	}
}

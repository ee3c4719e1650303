/*
 * Runs a Windows Forms screen that loads product cost rows from a web service into an editable
 * grid and sends the edited grid back. When the form is first activated, it opens the
 * Chhs_ProductCostQc dialog. The QueryCondition and Table1 tables that dialog returns are kept and
 * sent again with every save. Toolbar clicks are routed by each button's Tag string to query,
 * save, help, print and exit. Editing FactPrice or FactInMoney in a row recalculates that row's
 * other amount columns.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;
using C1.Win.C1FlexGrid; 
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Client.Chhs
{
    /// <summary>
    /// Chhs_ProductCost 的摘要说明。
    /// </summary>
    public class Chhs_ProductCost : ZENLEREX.Win.Frm.FrmBaseInput
	{
		#region 定义变量
		public ImageList imageListBase;
		private System.Windows.Forms.Panel panel2;
		private ZENLEREX.Win.UserControl.GridInput gridInputAddRow;
		/// <summary>
		/// Stays 0 until QueryOperation runs, so Chhs_ProductCost_Activated opens the query dialog
		/// only once.
		/// </summary>
		private int iShowFlag;
		/// <summary>
		/// Set to 1 by ChangeGridRowCol on every forwarded cell edit.
		/// </summary>
		private int iSaveFlag=0;
		/// <summary>
		/// Copy of the dialog's QueryCondition table from the last query that returned a condition.
		/// SaveOperation copies it, so a query must have filled it before a save.
		/// </summary>
		private DataTable dtQueryCondition;

        private System.Windows.Forms.Panel panel1;
        public ToolBar toolBarBase;
        private ToolBarButton PrintSetButton;
        private ToolBarButton PrintButton;
        private ToolBarButton PrintViewButton;
        private ToolBarButton toolBarButton;
        private ToolBarButton QueryButton;
        private ToolBarButton DelButton;
        private ToolBarButton toolBarButton2;
        private ToolBarButton SaveButton;
        private ToolBarButton toolBarButton1;
        private ToolBarButton SysHelpButton;
        private ToolBarButton ExitButton;
        /// <summary>
        /// Copy of the dialog's Table1 from the last query. Like dtQueryCondition, it is resent
        /// with each save and must be set first.
        /// </summary>
        private DataTable dtTable;
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region　构造函数
		
        public Chhs_ProductCost()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}
		#endregion
		#region 清除所有正在使用的资源
		
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		#region Windows 窗体设计器生成的代码
		
		/// <summary>
		/// Each toolbar button's Tag is the exact string that toolBarBase_ButtonClick switches on.
		/// Separators get no Tag, and DelButton is created hidden.
		/// </summary>
		private void InitializeComponent()
		{  
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Chhs_ProductCost));
			this.imageListBase = new System.Windows.Forms.ImageList(this.components);
			this.panel2 = new System.Windows.Forms.Panel();
			this.gridInputAddRow = new ZENLEREX.Win.UserControl.GridInput();
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolBarBase = new System.Windows.Forms.ToolBar();
			this.PrintSetButton = new System.Windows.Forms.ToolBarButton();
			this.PrintButton = new System.Windows.Forms.ToolBarButton();
			this.PrintViewButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton = new System.Windows.Forms.ToolBarButton();
			this.QueryButton = new System.Windows.Forms.ToolBarButton();
			this.DelButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.SaveButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
			this.ExitButton = new System.Windows.Forms.ToolBarButton();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridInputAddRow)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageListBase
			// 
			this.imageListBase.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListBase.ImageSize = new System.Drawing.Size(20, 20);
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			this.imageListBase.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(221)), ((System.Byte)(231)));
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.gridInputAddRow);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 42);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(656, 387);
			this.panel2.TabIndex = 17;
			// 
			// gridInputAddRow
			// 
			this.gridInputAddRow.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
			this.gridInputAddRow.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.gridInputAddRow.BackColor = System.Drawing.SystemColors.Window;
			this.gridInputAddRow.CellButtonImage = ((System.Drawing.Image)(resources.GetObject("gridInputAddRow.CellButtonImage")));
			this.gridInputAddRow.Colmns = null;
			this.gridInputAddRow.ColumnInfo = "5,1,0,0,0,75,Columns:";
			this.gridInputAddRow.CopyOperation = false;
			this.gridInputAddRow.DataRows = 8;
			this.gridInputAddRow.DataTableName = "";
			this.gridInputAddRow.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridInputAddRow.FixedRowHeigth = 21;
			this.gridInputAddRow.ForeColor = System.Drawing.SystemColors.WindowText;
			this.gridInputAddRow.GridDataSource = null;
			this.gridInputAddRow.GridStylesCode = "";
			this.gridInputAddRow.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
			this.gridInputAddRow.Location = new System.Drawing.Point(0, 0);
			this.gridInputAddRow.Name = "gridInputAddRow";
			this.gridInputAddRow.OperationState = 0;
			this.gridInputAddRow.Print = false;
			this.gridInputAddRow.ReferenceDataOperation = false;
			this.gridInputAddRow.Resume = false;
			this.gridInputAddRow.ReturnData = true;
			this.gridInputAddRow.RowHeigth = 21;
			this.gridInputAddRow.Rows.Count = 9;
			this.gridInputAddRow.SelectColumnName = "";
			this.gridInputAddRow.ShowDelete = false;
			this.gridInputAddRow.ShowErrMessage = false;
			this.gridInputAddRow.ShowFixedRowInput = true;
			this.gridInputAddRow.ShowInsert = false;
			this.gridInputAddRow.ShowSelectColumn = false;
			this.gridInputAddRow.ShowSumGrid = false;
			this.gridInputAddRow.Size = new System.Drawing.Size(656, 387);
			this.gridInputAddRow.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Fixed{BackColor:Control;ForeColor:ControlText;Border:Flat,1,ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1" +
				"{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
			this.gridInputAddRow.StylesData = null;
			this.gridInputAddRow.StylesDataColmns = null;
			this.gridInputAddRow.StylesDatas = null;
			this.gridInputAddRow.SumGridBackColor = System.Drawing.Color.Empty;
			this.gridInputAddRow.SumLabel = "";
			this.gridInputAddRow.TabIndex = 16;
			this.gridInputAddRow.CellEditChange += new ZENLEREX.Win.UserControl.GridInput.RowChangeEventHandler(this.gridInputAddRow_CellEditChange);
			// 
			// panel1
			// 
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.Controls.Add(this.toolBarBase);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(656, 42);
			this.panel1.TabIndex = 19;
			// 
			// toolBarBase
			// 
			this.toolBarBase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.toolBarBase.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.PrintSetButton,
            this.PrintButton,
            this.PrintViewButton,
            this.toolBarButton,
            this.QueryButton,
            this.DelButton,
            this.toolBarButton2,
            this.SaveButton,
            this.toolBarButton1,
            this.SysHelpButton,
            this.ExitButton});
			this.toolBarBase.ButtonSize = new System.Drawing.Size(37, 39);
			this.toolBarBase.Divider = false;
			this.toolBarBase.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBarBase.DropDownArrows = true;
			this.toolBarBase.ImageList = this.imageListBase;
			this.toolBarBase.Location = new System.Drawing.Point(10, 1);
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.ShowToolTips = true;
			this.toolBarBase.Size = new System.Drawing.Size(657, 43);
			this.toolBarBase.TabIndex = 13;
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarBase_ButtonClick);
			// 
			// PrintSetButton
			// 
			this.PrintSetButton.ImageIndex = 0;
			this.PrintSetButton.Tag = "PrintSetButton";
			this.PrintSetButton.Text = "设置";
			this.PrintSetButton.ToolTipText = "打印设置";
			// 
			// PrintButton
			// 
			this.PrintButton.ImageIndex = 1;
			this.PrintButton.Tag = "PrintButton";
			this.PrintButton.Text = "打印";
			this.PrintButton.ToolTipText = "打印当前表格内容";
			// 
			// PrintViewButton
			// 
			this.PrintViewButton.ImageIndex = 2;
			this.PrintViewButton.Tag = "PrintViewButton";
			this.PrintViewButton.Text = "预览";
			this.PrintViewButton.ToolTipText = "打印预览";
			// 
			// toolBarButton
			// 
			this.toolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// QueryButton
			// 
			this.QueryButton.ImageIndex = 3;
			this.QueryButton.Tag = "QueryButton";
			this.QueryButton.Text = "查询";
			this.QueryButton.ToolTipText = "录入查询条件";
			// 
			// DelButton
			// 
			this.DelButton.ImageIndex = 5;
			this.DelButton.Tag = "DelButton";
			this.DelButton.Text = "删行";
			this.DelButton.Visible = false;
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// SaveButton
			// 
			this.SaveButton.ImageIndex = 4;
			this.SaveButton.Tag = "SaveButton";
			this.SaveButton.Text = "保存";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// SysHelpButton
			// 
			this.SysHelpButton.ImageIndex = 5;
			this.SysHelpButton.Tag = "SysHelpButton";
			this.SysHelpButton.Text = "帮助";
			this.SysHelpButton.ToolTipText = "系统帮助信息(F1)";
			// 
			// ExitButton
			// 
			this.ExitButton.ImageIndex = 6;
			this.ExitButton.Tag = "ExitButton";
			this.ExitButton.Text = "退出";
			// 
			// Chhs_ProductCost
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
			this.ClientSize = new System.Drawing.Size(656, 429);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Name = "Chhs_ProductCost";
			this.StateExplain = false;
			this.Activated += new System.EventHandler(this.Chhs_ProductCost_Activated);
			this.Load += new System.EventHandler(this.Chhs_ProductCost_Load);
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridInputAddRow)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		#region 公开属性
		/// <summary>
		/// Backing stores for the properties below; all start empty and are assigned in
		/// Chhs_ProductCost_Load.
		/// </summary>
		private string _InputControlsStylesCode = string.Empty;
		private string _QueryConditionCode = string.Empty;
		private string _QueryConditionName = string.Empty;
		private string _QueryConditionCodeText = string.Empty;
		private string _QueryConditionNameText = string.Empty;
		private string _ServerQueryOperationObjectCode = string.Empty;
		private string _ServerInsertOperationObjectCode = string.Empty;
		private string _ServerUpdateOperationObjectCode = string.Empty;
		private string _ServerDelOperationObjectCode = string.Empty;
		private string _OperationColumnID = string.Empty;
		/// <summary>
		/// 控件组外观编码
		/// </summary>	
		[DescriptionAttribute("控件组外观编码"),CategoryAttribute("新增")]     
		public string InputControlsStylesCode
		{
			get{return _InputControlsStylesCode;}
			set{_InputControlsStylesCode = value;}
		}
		/// <summary>
		/// 操作表唯一ID标识,要求网格列ID与表中ID名称相同
		/// </summary>	
		[DescriptionAttribute("操作表唯一ID标识,要求网格列ID与表中ID名称相同"),CategoryAttribute("新增")] 
		public string OperationColumnID
		{
			get{return _OperationColumnID;}
			set{_OperationColumnID = value;}
		}
		/// <summary>
		/// 查询条件代码
		/// </summary>	
		[DescriptionAttribute("查询条件代码"),CategoryAttribute("新增")]
		public string QueryConditionCode
		{
			get{return _QueryConditionCode;}
			set{_QueryConditionCode = value;}
		}
		/// <summary>
		/// 查询条件名称
		/// </summary>	
		[DescriptionAttribute("查询条件名称"),CategoryAttribute("新增")]
		public string QueryConditionName
		{
			get{return _QueryConditionName;}
			set{_QueryConditionName = value;}
		}
		/// <summary>
		/// 查询条件代码内容
		/// </summary>	
		[DescriptionAttribute("查询条件代码内容"),CategoryAttribute("新增")]
		public string QueryConditionCodeText
		{
			get{return _QueryConditionCodeText;}
			set{_QueryConditionCodeText = value;}
		}
		/// <summary>
		/// 查询条件名称内容
		/// </summary>	
		[DescriptionAttribute("查询条件名称内容"),CategoryAttribute("新增")]
		public string QueryConditionNameText
		{
			get{return _QueryConditionNameText;}
			set{_QueryConditionNameText = value;}
		}
		/// <summary>
		/// Server端进行查询操作的对象代码
		/// </summary>	
		[DescriptionAttribute("Server端进行查询操作的对象代码"),CategoryAttribute("新增")]
		public string ServerQueryOperationObjectCode
		{
			get{return _ServerQueryOperationObjectCode;}
			set{_ServerQueryOperationObjectCode = value;}
		}
		/// <summary>
		/// Server端进行插入操作的对象代码
		/// </summary>	
		[DescriptionAttribute("Server端进行插入操作的对象代码"),CategoryAttribute("新增")]
		public string ServerInsertOperationObjectCode
		{
			get{return _ServerInsertOperationObjectCode;}
			set{_ServerInsertOperationObjectCode = value;}
		}
		/// <summary>
		/// Server端进行修改操作的对象代码
		/// </summary>	
		[DescriptionAttribute("Server端进行修改操作的对象代码"),CategoryAttribute("新增")]
		public string ServerUpdateOperationObjectCode
		{
			get{return _ServerUpdateOperationObjectCode;}
			set{_ServerUpdateOperationObjectCode = value;}
		}
		/// <summary>
		/// Server端进行删除操作的对象代码
		/// </summary>	
		[DescriptionAttribute("Server端进行删除操作的对象代码"),CategoryAttribute("新增")]
		public string ServerDelOperationObjectCode
		{
			get{return _ServerDelOperationObjectCode;}
			set{_ServerDelOperationObjectCode = value;}
		}

		#endregion
		#region 窗体初始化
		/// <summary>
		/// Fills the server object codes before the common initialization. QueryOperation uses the
		/// query code and SaveOperation uses the update code. The insert and delete codes are left
		/// empty.
		/// </summary>
		private void Chhs_ProductCost_Load(object sender, System.EventArgs e)
		{
			//操作表唯一ID标识,要求网格ID与表中ID名称相同,无则不填
			OperationColumnID="";
			//插入对象代码
			ServerInsertOperationObjectCode="";
			//删除对象代码
			ServerDelOperationObjectCode="";
			//查询表对象代码
            ServerQueryOperationObjectCode = "Chhs_ProductCost_Query";
			//其它表对象代码
            ServerUpdateOperationObjectCode = "Chhs_ProductCost_Insert";
            InputControlsStylesCode = "Chhs_ProductCost";
			//通用初始化过程
			CommonlyInputInitialize(InputControlsStylesCode,0);
			//权限验证
			if (!SecurityOperation())
			{
				// Without permission for this object, the grid becomes read-only and the delete
				// button is disabled.
				gridInputAddRow.AllowEditing=false;
				DelButton.Enabled=false;
			}
		}
		#endregion
		#region 查询操作
		/// <summary>
		/// 查询操作
		/// </summary>
		public void QueryOperation()
		{
			// Set before the modal dialog opens. Closing the dialog re-activates the form, and the
			// Activated handler must not reopen the query.
			iShowFlag=1;
            Chhs_ProductCostQc ProductCostQc = new Chhs_ProductCostQc();
            ProductCostQc.ShowDialog();
            // When QueryCondition is null, no request is sent and the grid keeps its current rows.
            if (ProductCostQc.QueryCondition != null)
			{
				//组WebService
				AccessDataSet MyAccess=new AccessDataSet();
				// Builds the request DataSet for the query object code; the two condition tables
				// are appended to it.
				DataSet MyDataSet=MyAccess.CreatInDataSet(ServerQueryOperationObjectCode);
				//获得查询条件表内容
                dtQueryCondition = ProductCostQc.QueryCondition.Tables["QueryCondition"].Copy();
                dtTable = ProductCostQc.QueryCondition.Tables["Table1"].Copy();
				//组表
				MyDataSet.Tables.Add(dtQueryCondition);
                MyDataSet.Tables.Add(dtTable);
				if(MyDataSet != null)
				{
					DataSet ReturnDataSet = new DataSet();
					// On success, the grid is bound to the returned BaseSetDataTable. On failure,
					// the message shown is read from the first row of the returned Exception
					// table.
					if (StaticVariable.sZENLEREXWebService.Execute(MyDataSet,ref ReturnDataSet))
						gridInputAddRow.GridDataSource = ReturnDataSet.Tables["BaseSetDataTable"];
					else
						MessageWindow.Show(ReturnDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
			}
		}
		#endregion
		
		#region 快捷按钮功能
		
		/// <summary>
		/// 功能定义
		/// </summary>
		private void toolBarBase_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Separator buttons have no Tag and are ignored.
			if(e.Button.Tag == null) 
				return;
			switch(e.Button.Tag.ToString())
			{
				case "QueryButton":
					QueryOperation();
					break;
                case "SaveButton":
                    SaveOperation();
                   
					break;
				case "SysHelpButton":
					// Turns the click into an F1 key press, so help goes through the same path as
					// the keyboard shortcut.
					SendKeys.Send("{F1}");
					break;
				case "ExitButton":
					gridInputAddRow.Row = 0;
					this.Close();
					break;
				case "PrintSetButton":
					PrintSetButtonOperation();
					break;
				case "PrintButton":
					PrintButtonOperation();
					break;
				case "PrintViewButton":
					PrintViewButtonOperation();
					break;
			}
		}
		#endregion
		/// <summary>
		/// The three print wrappers pass the form's style code, and the grid for preview and print,
		/// to the inherited print routines.
		/// </summary>
		private void PrintSetButtonOperation()
		{
			PrintSetupOperation(InputControlsStylesCode);
		}
		private void PrintViewButtonOperation()
		{
			PrintViewOperation(InputControlsStylesCode, gridInputAddRow);
		}
		private void PrintButtonOperation()
		{
			PrintOperation(InputControlsStylesCode, gridInputAddRow);
		}
		/// <summary>
		/// 保存
		/// </summary>
		private bool SaveOperation()
		{

                // With only fixed header rows there is nothing to save, so it returns false
                // without calling the service.
                if (gridInputAddRow.Rows.Count == gridInputAddRow.Rows.Fixed)
                    return false;
                gridInputAddRow.Col = 0;
                //组web service
                AccessDataSet MyAccess = new AccessDataSet();
                //创建本事件所需要的数据集
                DataSet objDataSet = MyAccess.CreatInDataSet(ServerUpdateOperationObjectCode);
                //增加查询条件到数据集中
                objDataSet.Tables.Add(this.dtQueryCondition.Copy());
                //接收事件的数据
                objDataSet.Tables.Add(this.dtTable.Copy());
                // The request carries tables in this order: condition table, Table1, then a copy
                // of the grid's bound table with the user's edits.
                objDataSet.Tables.Add(gridInputAddRow.GridDataSource.Copy());
                // Starts as null and is filled by the service through ref. The failure branch
                // reads its Exception table for the message.
                DataSet ReturnDataSet = null;
                if (StaticVariable.sZENLEREXWebService.Execute(objDataSet, ref ReturnDataSet))
                {
                    MessageWindow.Show("保存完毕！",
                        StaticVariable.MessageBoxTitle, MessageBoxButtons.OK,
                        MessageBoxIcon.Information);


                    return true;
                }
                else
                {
                    MessageWindow.Show(ReturnDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),
                        StaticVariable.MessageBoxTitle, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return false;
                }


            
		}
		#region 权限验证
		/// <summary>
		/// 权限控制
		/// </summary>
		private bool SecurityOperation()
		{
			// Permission is checked against the same object name used for the style code.
			string strObject = "Chhs_ProductCost";

			return CommonFunction.Security(strObject);
		}
		#endregion
		#region 激活事件
		/// <summary>
		/// 激活事件
		/// </summary>
		private void Chhs_ProductCost_Activated(object sender, System.EventArgs e)
		{
			// Runs the first query automatically on the first activation only.
			if (iShowFlag == 0)
			{
				QueryOperation();
				iShowFlag=1;
			}
		}
		#endregion
		#region 控制网格内容变化
		//网格列内容发生变化执行函数
		private void ChangeGridRowCol(int iRow,string sColName)
		{
			iSaveFlag=1;
			// Editing the unit price recomputes the amount as MoneyDeci(quantity × price). For
			// example, quantity 3 at price 2.5 gives MoneyDeci(7.5). An empty cell counts as 0,
			// and a zero result is stored as null. Any earlier rounding difference no longer
			// applies, so DiffMoney is cleared.
			if(sColName=="FactPrice")
			{
				//订货数量
				decimal decBaseQuantity=new decimal(0);
				// A non-null cell must hold text that decimal.Parse accepts.
				if(gridInputAddRow[iRow,"FactInQuantity"]!=null)
					decBaseQuantity=decimal.Parse(gridInputAddRow[iRow,"FactInQuantity"].ToString());
				//订货单价
				decimal decBaseUnitPrice=new decimal(0);
				if(gridInputAddRow[iRow,"FactPrice"]!=null)
					decBaseUnitPrice=decimal.Parse(gridInputAddRow[iRow,"FactPrice"].ToString());
				//计算应认金额
                decimal decBaseMoney = CommonFunction.MoneyDeci(decBaseQuantity * decBaseUnitPrice);
				if(decBaseMoney!=0)
					gridInputAddRow[iRow,"FactInMoney"]=decBaseMoney;
				else
					gridInputAddRow[iRow,"FactInMoney"]=null;
				
				//清空差异金额
				gridInputAddRow[iRow,"DiffMoney"]=null;

			}
            
            //改发票的应付单价
            if (sColName == "FactInMoney")
            {
                //订货数量
                decimal decBaseQuantity = new decimal(0);
                if (gridInputAddRow[iRow, "FactInQuantity"] != null)
                    decBaseQuantity = decimal.Parse(gridInputAddRow[iRow, "FactInQuantity"].ToString());
                //订货金额
                decimal decBaseMoney = new decimal(0);
                if (gridInputAddRow[iRow, "FactInMoney"] != null)
                    decBaseMoney = decimal.Parse(gridInputAddRow[iRow, "FactInMoney"].ToString());
                decimal decDiffMoney = new decimal(0);
                if (gridInputAddRow[iRow, "DiffMoney"] != null)
                    decDiffMoney = decimal.Parse(gridInputAddRow[iRow, "DiffMoney"].ToString());
                // Editing the amount derives the unit price from it. With a zero or empty
                // quantity, the price is cleared and DiffMoney is left unchanged.
                if (decBaseQuantity == 0)
                {
                    gridInputAddRow[iRow, "FactPrice"] = null;
                }

                else
                {
                    // The price is rounded by UnitPriceDeci, so price × quantity may no longer
                    // equal the entered amount.
                    decimal decBaseUnitPrice = CommonFunction.UnitPriceDeci(decBaseMoney / decBaseQuantity);

                    // DiffMoney keeps the remainder the rounded price cannot reproduce. If both
                    // helpers round to two places, an amount of 10 over quantity 3 gives price
                    // 3.33, and MoneyDeci(9.99) leaves DiffMoney 0.01.
                    decDiffMoney=decBaseMoney-CommonFunction.MoneyDeci(decBaseUnitPrice * decBaseQuantity);

                    if (decBaseUnitPrice != 0)
                        gridInputAddRow[iRow, "FactPrice"] = decBaseUnitPrice;
                    else
                        gridInputAddRow[iRow, "FactPrice"] = null;
                    // A zero difference is stored as null, the same way zero amounts and prices
                    // are blanked above.
                    if (decDiffMoney != 0)
                        gridInputAddRow[iRow, "DiffMoney"] = decDiffMoney;
                    else
                        gridInputAddRow[iRow, "DiffMoney"] = null;
                    
                }
}
			
			
		}
		/// <summary>
		/// Forwards the edited row and column name to ChangeGridRowCol; events with an empty column
		/// name are skipped.
		/// </summary>
		private void gridInputAddRow_CellEditChange(object sender, ZENLEREX.Win.UserControl.GridInput.RowChangeEventArgs e)
		{
			if (e.ColumnName != "")
				ChangeGridRowCol(e.Row,e.ColumnName);
		}
		#endregion


	}
}

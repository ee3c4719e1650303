/*
 * Base form for input screens. It builds captioned text boxes and input grids from the
 * InputControl rows of the shared styles data set for one styles code. It pushes a styles code and
 * operation state into every GridInput nested anywhere in the form. It can clear those inputs or
 * collect the text boxes into a one-row table, and it prints a grid page by page. Page settings
 * live in a static table keyed by styles code, so page setup, preview and print for one code share
 * a single PageSettings across all forms.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 录入窗体基类
	/// </summary>
	public class FrmBaseInput : Form
	{
		#region 定义变量
		private bool _StateExplain = true;
		/// <summary>
		/// 按外观编码生成的录入控件
		/// </summary>
		protected ArrayList InputControls = new ArrayList();
		//各外观编码的页面设置
		private static Hashtable htPageSettings = new Hashtable();
		private GridInput _PrintGrid;
		/// <summary>
		/// Next data row to print, counted from 0 over data rows only; it carries across PrintPage
		/// calls so each page continues where the previous one stopped.
		/// </summary>
		private int iPrintRow;
		#endregion

		#region 公开属性
		/// <summary>
		/// 显示状态说明
		/// </summary>
		public bool StateExplain
		{
			get{return _StateExplain;}
			set{_StateExplain = value;}
		}
		#endregion

		/// <summary>
		/// 按名称查找控件(任意层次)
		/// </summary>
		public Control FindControl(string name)
		{
			// Searching all children reaches controls inside panels and other containers; when
			// names repeat, the first match wins, and no match gives null.
			Control[] controls = Controls.Find(name, true);
			return controls.Length == 0 ? null : controls[0];
		}

		#region 通用初始化
		/// <summary>
		/// 通用初始化：窗体中的网格按外观编码显示列，并设操作状态
		/// </summary>
		public void CommonlyInputInitialize(string stylesCode, int operationState)
		{
			SetGridStyles(this, stylesCode, operationState);
		}
		/// <summary>
		/// Depth-first recursion over every container, so grids inside panels or tab pages also
		/// receive the code and state.
		/// </summary>
		private void SetGridStyles(Control parent, string stylesCode, int operationState)
		{
			foreach (Control c in parent.Controls)
			{
				if (c is GridInput)
				{
					((GridInput)c).GridStylesCode = stylesCode;
					((GridInput)c).OperationState = operationState;
				}
				SetGridStyles(c, stylesCode, operationState);
			}
		}
		/// <summary>
		/// 按外观编码生成录入控件及其标签
		/// </summary>
		protected void CreateInputControls(string stylesCode)
		{
			// Expects an InputControl table with StylesCode, Left, Top, ControlType, ReadOnly,
			// Caption, ControlName, Width and Height columns; int.Parse throws if Left, Top, Width
			// or Height is not a whole number.
			foreach (DataRow dr in StaticVariable.StylesDataSet.Tables["InputControl"].Rows)
			{
				if (dr["StylesCode"].ToString() != stylesCode)
					continue;
				int iLeft = int.Parse(dr["Left"].ToString());
				int iTop = int.Parse(dr["Top"].ToString());
				Control c;
				// Any ControlType other than exactly "GridInput" becomes a TextBox, and only text
				// boxes get a caption label.
				if (dr["ControlType"].ToString() == "GridInput")
				{
					c = new GridInput();
					((GridInput)c).GridStylesCode = stylesCode;
				}
				else
				{
					c = new TextBox();
					((TextBox)c).ReadOnly = dr["ReadOnly"].ToString() == "true";
					Label lblCaption = new Label();
					lblCaption.Text = dr["Caption"].ToString();
					// The caption sits 58 pixels to the left of the control and 3 pixels lower, so
					// a control at (120, 40) gets its label at (62, 43).
					lblCaption.Location = new Point(iLeft - 58, iTop + 3);
					lblCaption.AutoSize = true;
					Controls.Add(lblCaption);
				}
				c.Name = dr["ControlName"].ToString();
				c.Tag = dr["Caption"].ToString();
				c.Bounds = new Rectangle(iLeft, iTop, int.Parse(dr["Width"].ToString()), int.Parse(dr["Height"].ToString()));
				Controls.Add(c);
				// InputControls keeps creation order, which InputControlResume and InputTextTable
				// walk.
				InputControls.Add(c);
			}
		}
		/// <summary>
		/// 清空录入控件
		/// </summary>
		public void InputControlResume()
		{
			foreach (Control c in InputControls)
			{
				if (c is GridInput)
					((GridInput)c).GridDataSource = null;
				else
					c.Text = string.Empty;
			}
		}
		/// <summary>
		/// 文本录入控件组成一行的表，列名为控件名
		/// </summary>
		protected DataTable InputTextTable(string tableName)
		{
			// Every column is a string column named after its text box, and the values are
			// trimmed; two text boxes with the same name would make Columns.Add throw.
			DataTable dt = new DataTable(tableName);
			ArrayList alValues = new ArrayList();
			foreach (Control c in InputControls)
			{
				if (c is TextBox)
				{
					dt.Columns.Add(c.Name);
					alValues.Add(c.Text.Trim());
				}
			}
			dt.Rows.Add(alValues.ToArray());
			return dt;
		}
		#endregion

		#region 打印
		/// <summary>
		/// 打印设置
		/// </summary>
		public void PrintSetupOperation(string stylesCode)
		{
			PageSetupDialog dlgPageSetup = new PageSetupDialog();
			// The dialog edits the shared PageSettings object itself, so changes stay for later
			// previews and prints with the same styles code.
			dlgPageSetup.PageSettings = GetPageSettings(stylesCode);
			dlgPageSetup.ShowDialog();
		}
		/// <summary>
		/// 打印预览
		/// </summary>
		public void PrintViewOperation(string stylesCode, GridInput grid)
		{
			PrintPreviewDialog dlgPrintPreview = new PrintPreviewDialog();
			dlgPrintPreview.Document = CreatePrintDocument(stylesCode, grid);
			dlgPrintPreview.ShowDialog();
		}
		/// <summary>
		/// 打印
		/// </summary>
		public void PrintOperation(string stylesCode, GridInput grid)
		{
			CreatePrintDocument(stylesCode, grid).Print();
		}
		private PageSettings GetPageSettings(string stylesCode)
		{
			// A Hashtable gives null for a missing key, so the first request for a code creates
			// default settings.
			if (htPageSettings[stylesCode] == null)
				htPageSettings[stylesCode] = new PageSettings();
			return (PageSettings)htPageSettings[stylesCode];
		}
		private PrintDocument CreatePrintDocument(string stylesCode, GridInput grid)
		{
			PrintDocument pdGrid = new PrintDocument();
			pdGrid.DocumentName = Text;
			// The document points at the cached PageSettings, and the grid for the page handlers
			// is stored in a field, so the document built last decides which grid is printed.
			pdGrid.DefaultPageSettings = GetPageSettings(stylesCode);
			_PrintGrid = grid;
			pdGrid.BeginPrint += new PrintEventHandler(pdGrid_BeginPrint);
			pdGrid.PrintPage += new PrintPageEventHandler(pdGrid_PrintPage);
			return pdGrid;
		}
		private void pdGrid_BeginPrint(object sender, PrintEventArgs e)
		{
			// Reset here so a second printing run of the same document, such as printing from the
			// preview window, starts again at the first row.
			iPrintRow = 0;
		}
		//每页：标题、显示列的标题、数据行
		private void pdGrid_PrintPage(object sender, PrintPageEventArgs e)
		{
			// Each line is the form font's height plus 6 units of spacing.
			float fLineHeight = Font.GetHeight(e.Graphics) + 6;
			float fTop = e.MarginBounds.Top;
			using (Font fontTitle = new Font(Font.FontFamily, Font.Size * 1.5f, FontStyle.Bold))
				e.Graphics.DrawString(Text, fontTitle, Brushes.Black, e.MarginBounds.Left, fTop);
			// The title takes two lines, and the column headers are repeated at the top of every
			// page.
			fTop += fLineHeight * 2;
			PrintGridLine(e, -1, fTop);
			// fTop moves down before the check, and a row prints only if its line ends inside the
			// bottom margin. With margins 100 to 300 and a line height of 20, the headers go at
			// 140 and rows at 160 through 280, which gives 7 rows a page. Otherwise HasMorePages
			// is set and iPrintRow still points at the unprinted row.
			while (iPrintRow < _PrintGrid.AvailabilityDataRows)
			{
				fTop += fLineHeight;
				if (fTop + fLineHeight > e.MarginBounds.Bottom)
				{
					e.HasMorePages = true;
					return;
				}
				PrintGridLine(e, iPrintRow++, fTop);
			}
		}
		//打印一行：iRow 为 -1 时打印列标题
		private void PrintGridLine(PrintPageEventArgs e, int iRow, float fTop)
		{
			float fLeft = e.MarginBounds.Left;
			// The fixed row-header column and hidden columns are skipped, and the visible columns
			// are laid out left to right by their grid widths.
			for (int i = _PrintGrid.Cols.Fixed; i < _PrintGrid.Cols.Count; i++)
			{
				Column dc = _PrintGrid.Cols[i];
				if (!dc.Visible)
					continue;
				// The grid indexer counts fixed rows, so a data row index is shifted by
				// Rows.Fixed; Convert.ToString prints an empty cell as an empty string.
				object oText = iRow < 0 ? dc.Caption : _PrintGrid[iRow + _PrintGrid.Rows.Fixed, dc.Name];
				e.Graphics.DrawString(Convert.ToString(oText), Font, Brushes.Black, fLeft, fTop);
				fLeft += dc.Width;
			}
		}
		#endregion
	}
}

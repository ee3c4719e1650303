/*
 * xUnit tests of the Chhs_ProductCost screen. Each test opens the screen, passes a lambda that
 * handles the Chhs_ProductCostQc query dialog, and then checks the grid named gridInputAddRow.
 * They cover the dialog's warehouse list, period fields and buttons, and its refusal of an empty
 * period. Other tests check which receipts the ticked warehouses bring in, how price, money and
 * difference recompute after edits, and that saving round-trips through the server and reports its
 * refusals. The rest cover printing to a PDF file, the read-only grid for a user without the
 * right, and the help and exit buttons.
 */
using System;
using System.Data;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Client.Chhs;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Client.Tests
{
	/// <summary>
	/// 产品成本调整 Chhs_ProductCost
	/// </summary>
	public class ProductCostTests : ScreenTest
	{
		private GridInput OpenScreen(Action<Chhs_ProductCostQc> answer)
		{
			Chhs_ProductCost screen = new Chhs_ProductCost();
			// The title is set because printing uses the form's Text as its title, and the print
			// test looks for it in the PDF text.
			screen.Text = "产品成本调整";
			return Grid(Open(screen, answer), "gridInputAddRow");
		}

		[Fact]
		public void QueryDialogListsWarehousesAndPeriodAndTicks()
		{
			OpenScreen(qc =>
			{
				GridInput grid = Grid(qc, "Grid");
				Assert.Equal(3, grid.AvailabilityDataRows);
				Assert.Equal("2026/12/202612", qc.FindControl("KjYear").Text + "/" + qc.FindControl("Period").Text + "/" + qc.FindControl("KjYearPeriod").Text);
				Click(qc, "AllSelectButton");
				// Grid rows 1 to 3 are the data rows, because row 0 is the fixed header row.
				Assert.Equal(new object[] { true, true, true }, new object[] { grid[1, "Select"], grid[2, "Select"], grid[3, "Select"] });
				Click(qc, "AllClearButton");
				Assert.Equal(new object[] { false, false, false }, new object[] { grid[1, "Select"], grid[2, "Select"], grid[3, "Select"] });
				qc.FindControl("KjYear").Text = "";
				grid[1, "Select"] = true;
				// DefaultButton must refill the emptied year and clear the tick set just before
				// it.
				Click(qc, "DefaultButton");
				Assert.Equal("2026", qc.FindControl("KjYear").Text);
				Assert.Equal(false, grid[1, "Select"]);
				grid[2, "Select"] = true;
				Click(qc, "OkButton");
				Assert.False(qc.Visible);
				Assert.Equal("202612", qc.QueryCondition.Tables["QueryCondition"].Rows[0]["KjYearPeriod"]);
				// Only the warehouse ticked in grid row 2 reaches Table1, with code "02".
				Assert.Equal("02", qc.QueryCondition.Tables["Table1"].Rows[0]["WareHouseCode"]);
				Assert.Equal(1, qc.QueryCondition.Tables["Table1"].Rows.Count);
			});
		}

		[Fact]
		public void QueryDialogRefusesEmptyInput()
		{
			OpenScreen(qc =>
			{
				// A period of a single space counts as empty: the dialog shows the message and
				// leaves QueryCondition null.
				qc.FindControl("Period").Text = " ";
				string[] message = AnswerMessage();
				Click(qc, "OkButton");
				Assert.Equal("会计期不能为空！", message[0]);
				Assert.Null(qc.QueryCondition);
				qc.Close();
			});
		}

		[Fact]
		public void QueryShowsReceiptsOfTickedWarehousesAndClosingTheDialogKeepsThem()
		{
			GridInput grid = OpenScreen(qc =>
			{
				Grid(qc, "Grid")[2, "Select"] = true;
				Click(qc, "OkButton");
			});
			Assert.Equal(2, grid.AvailabilityDataRows);
			Assert.Equal("CP004 CP005", grid[1, "InventoryCode"] + " " + grid[2, "InventoryCode"]);
			Assert.Equal("定子组件", grid[1, "InventoryName"]);
			// Here the reopened query dialog is closed without OK, and the grid must keep the two
			// rows it already had.
			OnDialog(f => f is Chhs_ProductCostQc, f => f.Close());
			ClickTool(Screen, "QueryButton");
			Assert.Equal(2, grid.AvailabilityDataRows);
		}

		[Fact]
		public void EditingPriceOrMoneyRecalculatesTheRow()
		{
			GridInput grid = OpenScreen(SelectAll);
			int row = FindRow(grid, "InventoryCode", "CP001");
			// CP001 turns a price of 13 into 1300 in the list test, which fits a quantity of 100,
			// so 13.005 gives 1300.50, and the difference clears.
			Edit(grid, row, "FactPrice", "13.005");
			Assert.Equal(1300.50m, grid[row, "FactInMoney"]);
			Assert.Null(grid[row, "DiffMoney"]);
			row = FindRow(grid, "InventoryCode", "CP002");
			Edit(grid, row, "FactInMoney", "801.01");
			// The asserted numbers fit a quantity of 250: 801.01 / 250 = 3.20404, rounded to four
			// places is 3.2040, and 801.01 − 250 × 3.2040 leaves 0.01.
			Assert.Equal(3.2040m, grid[row, "FactPrice"]);
			Assert.Equal(0.01m, grid[row, "DiffMoney"]);
			// With a zero quantity no price can be computed, so entering money leaves the price
			// empty.
			grid[row, "FactInQuantity"] = 0m;
			Edit(grid, row, "FactInMoney", "5");
			Assert.Null(grid[row, "FactPrice"]);
			//差异仍在时清空金额
			grid[row, "FactInQuantity"] = 250m;
			Edit(grid, row, "FactInMoney", "");
			Assert.Null(grid[row, "DiffMoney"]);
		}

		[Fact]
		public void SaveStoresTheGridOnTheServer()
		{
			GridInput grid = OpenScreen(SelectAll);
			int row = FindRow(grid, "InventoryCode", "CP003");
			Edit(grid, row, "FactInMoney", "3661");
			string[] message = AnswerMessage();
			ClickTool(Screen, "SaveButton");
			// The save is waited for until a message arrives, since the message is not checked
			// straight after the click.
			Until(() => message[0] != null);
			Assert.Equal("保存完毕！", message[0]);
			Screen.Dispose();
			Connect("admin");
			grid = OpenScreen(SelectAll);
			row = FindRow(grid, "InventoryCode", "CP003");
			// Reopening queries the server again; 45.7625 × 80 = 3661, which fits a quantity of 80
			// for CP003.
			Assert.Equal("3661 45.7625", grid[row, "FactInMoney"] + " " + grid[row, "FactPrice"]);
		}

		[Fact]
		public void SaveDoesNothingWithoutRowsAndShowsTheServersRefusal()
		{
			OpenScreen(qc => qc.Close());
			string[] message = AnswerMessage();
			ClickTool(Screen, "SaveButton");
			// With no rows, save shows no message at all, which the short wait lets the test
			// observe.
			Wait(300);
			Assert.Null(message[0]);
			Screen.Dispose();
			GridInput grid = OpenScreen(SelectAll);
			// CP999 has no matching receipt, so the server refuses and its message is shown.
			grid[1, "InventoryCode"] = "CP999";
			ClickTool(Screen, "SaveButton");
			Until(() => message[0] != null);
			Assert.StartsWith("没有此入库记录", message[0]);
		}

		[Fact]
		public void PrintSetupPreviewAndPrintTheGrid()
		{
			OpenScreen(SelectAll);
			foreach (string tag in new string[] { "PrintSetButton", "PrintViewButton" })
			{
				Form dialog = null;
				OnDialog(f => f != Screen, f => { dialog = f; f.Close(); });
				ClickTool(Screen, tag);
				Assert.NotNull(dialog);
			}
			// The print output is expected as a new file in $HOME/PDF. The newest file by write
			// time is taken after a pause for writing to finish, then converted with pdftotext and
			// searched for the title, a column caption and an inventory code.
			string pdfFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
			Directory.CreateDirectory(pdfFolder);
			int count = Directory.GetFiles(pdfFolder).Length;
			ClickTool(Screen, "PrintButton");
			Until(() => Directory.GetFiles(pdfFolder).Length > count);
			Wait(1000);
			string[] files = Directory.GetFiles(pdfFolder);
			Array.Sort(files, (a, b) => File.GetLastWriteTime(a).CompareTo(File.GetLastWriteTime(b)));
			Process pdftotext = Process.Start(new ProcessStartInfo("pdftotext", "\"" + files[files.Length - 1] + "\" -enc UTF-8 -") { RedirectStandardOutput = true, UseShellExecute = false, StandardOutputEncoding = System.Text.Encoding.UTF8 });
			string text = pdftotext.StandardOutput.ReadToEnd();
			Assert.Contains("产品成本调整", text);
			Assert.Contains("存货名称", text);
			Assert.Contains("CP006", text);
		}

		[Fact]
		public void UserWithoutTheRightGetsAReadOnlyGrid()
		{
			Connect("guest");
			GridInput grid = OpenScreen(SelectAll);
			// The cast reaches the DataGridView rows, where index 0 is the first data row;
			// BeginEdit returns false when the cell is read-only.
			grid.CurrentCell = ((DataGridView)grid).Rows[0].Cells["FactPrice"];
			Assert.False(grid.BeginEdit(true));
		}

		[Fact]
		public void HelpSendsAKeyAndExitCloses()
		{
			OpenScreen(SelectAll);
			// KeyPreview lets the form's KeyDown see the key that the help button sends.
			Screen.KeyPreview = true;
			bool keyReceived = false;
			Screen.KeyDown += delegate { keyReceived = true; };
			ClickTool(Screen, "SysHelpButton");
			Until(() => keyReceived);
			ClickTool(Screen, "ExitButton");
			Assert.False(Screen.Visible);
		}
	}
}

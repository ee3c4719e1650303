/*
 * xUnit tests of the Chhs_ProductCostList bill screen, opened with every warehouse selected. They
 * check the period and rows that the query fills in, the recomputed price and difference, and the
 * clearing that follows an emptied money cell. They also cover abandoning the changes, saving with
 * F6 and reading the values back, and toolbar buttons that depend on the connected user's rights,
 * plus exit.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Client.Chhs;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Client.Tests
{
	/// <summary>
	/// 产品成本调整单据 Chhs_ProductCostList
	/// </summary>
	public class ProductCostListTests : ScreenTest
	{
		private Chhs_ProductCostList OpenBill()
		{
			return Open(new Chhs_ProductCostList(), SelectAll);
		}

		[Fact]
		public void QueryFillsHeadAndGridAndRecomputesPrices()
		{
			Chhs_ProductCostList bill = OpenBill();
			GridInput grid = Grid(bill, bill.GridInputName);
			Assert.Equal("202612", bill.FindControl("KjYearPeriod").Text);
			Assert.Equal(6, grid.AvailabilityDataRows);
			int row = FindRow(grid, "InventoryCode", "CP005");
			Assert.Equal(1.8533m, grid[row, "FactPrice"]);
			Assert.Equal(0.01m, grid[row, "DiffMoney"]);
			//清空金额：单价、差异随之清空
			Edit(grid, row, "FactInMoney", "");
			Assert.Null(grid[row, "FactPrice"]);
			Assert.Null(grid[row, "DiffMoney"]);
			//放弃：以同一查询条件重新浏览
			ClickTool(bill, "QuitButton");
			Assert.Equal(1.8533m, grid[FindRow(grid, "InventoryCode", "CP005"), "FactPrice"]);
		}

		[Fact]
		public void EditingPriceClearsAdjustmentAndF6Saves()
		{
			Chhs_ProductCostList bill = OpenBill();
			GridInput grid = Grid(bill, bill.GridInputName);
			int row = FindRow(grid, "InventoryCode", "CP001");
			Assert.Equal(10m, grid[row, "ChhsPMoney"]);
			Edit(grid, row, "FactPrice", "13");
			Assert.Equal(1300m, grid[row, "FactInMoney"]);
			Assert.Null(grid[row, "ChhsPMoney"]);
			//F6 在网格中按下，经窗体的 KeyPreview 到达窗体
			object[] keyDown = { Message.Create(grid.Handle, 0x100, (IntPtr)Keys.F6, IntPtr.Zero) };
			typeof(Form).GetMethod("ProcessKeyPreview", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bill, keyDown);
			bill.Dispose();
			// Disposing and reopening reads the rows back through the query, which proves that F6
			// saved the edited price and the cleared adjustment.
			bill = OpenBill();
			grid = Grid(bill, bill.GridInputName);
			row = FindRow(grid, "InventoryCode", "CP001");
			Assert.Equal(13m, grid[row, "FactPrice"]);
			Assert.Null(grid[row, "ChhsPMoney"]);
		}

		[Fact]
		public void HiddenButtonsAskForRightsAndExitCloses()
		{
			Connect("guest");
			Chhs_ProductCostList bill = OpenBill();
			// The state is set by hand so the test can see whether AddButton changes it: under
			// guest it stays 2, and under admin it becomes 0.
			bill.OperationState = 2;
			ClickTool(bill, "AddButton");
			Assert.Equal(2, bill.OperationState);
			Connect("admin");
			ClickTool(bill, "AddButton");
			Assert.Equal(0, bill.OperationState);
			ClickTool(bill, "ExitButton");
			Assert.False(bill.Visible);
		}
	}
}

/*
 * Checks the money and unit-price rounding rules and the server's query and insert handling, all
 * through StaticVariable.sZENLEREXWebService, which the base class points at a fresh copy of the
 * data file for each test. Request builds the incoming DataSet for an object code, and Execute
 * returns whether the call succeeded and fills the result DataSet.
 */
using System;
using System.Data;
using System.IO;
using Xunit;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client.Tests
{
	/// <summary>
	/// 作业所依赖的规则：四舍五入、服务器的筛选与拒绝
	/// </summary>
	public class RuleTests : ScreenTest
	{
		[Fact]
		public void MoneyAndUnitPriceRoundHalfAwayFromZero()
		{
			// Midpoints round away from zero on both signs: 2.345 gives 2.35 and -2.345 gives
			// -2.35.
			Assert.Equal(2.35m, CommonFunction.MoneyDeci(2.345m));
			Assert.Equal(-2.35m, CommonFunction.MoneyDeci(-2.345m));
			// Unit prices keep four places, so 1.23455 becomes 1.2346.
			Assert.Equal(1.2346m, CommonFunction.UnitPriceDeci(1.23455m));
		}

		/// <summary>
		/// QueryCondition gets one row holding the period, and Table1 gets one row per warehouse
		/// code, so passing no codes leaves Table1 empty.
		/// </summary>
		private DataSet Request(string objectCode, string kjYearPeriod, params string[] wareHouses)
		{
			DataSet ds = new AccessDataSet().CreatInDataSet(objectCode);
			DataTable condition = ds.Tables.Add("QueryCondition");
			condition.Columns.Add("KjYearPeriod");
			condition.Rows.Add(new object[] { kjYearPeriod });
			DataTable table1 = ds.Tables.Add("Table1");
			table1.Columns.Add("WareHouseCode");
			foreach (string wareHouse in wareHouses)
				table1.Rows.Add(new object[] { wareHouse });
			return ds;
		}

		[Fact]
		public void ServerQueryFiltersByPeriodAndWarehouse()
		{
			DataSet result = null;
			// For period 202611 and warehouses 03 and 02, exactly one row is expected back, and it
			// is CP006.
			Assert.True(StaticVariable.sZENLEREXWebService.Execute(Request("Chhs_ProductCost_Query", "202611", "03", "02"), ref result));
			DataTable rows = result.Tables[1];
			Assert.Equal("BaseSetDataTable", rows.TableName);
			Assert.Equal(1, rows.Rows.Count);
			Assert.Equal("CP006", rows.Rows[0]["InventoryCode"]);
			Assert.Equal(125.5m, rows.Rows[0]["FactPrice"]);
		}

		[Fact]
		public void ServerRefusesUnknownCodesAndRowsAndKeepsItsFile()
		{
			DataSet result = null;
			// An unknown object code fails, and the Exception table's message names that code.
			Assert.False(StaticVariable.sZENLEREXWebService.Execute(new AccessDataSet().CreatInDataSet("Chhs_Unknown"), ref result));
			Assert.Equal("Exception", result.Tables[0].TableName);
			Assert.Contains("Chhs_Unknown", result.Tables[0].Rows[0]["Message"].ToString());
			DataSet query = null;
			StaticVariable.sZENLEREXWebService.Execute(Request("Chhs_ProductCost_Query", "202612", "01"), ref query);
			// Copy is needed because a DataTable can belong to only one DataSet, so adding the
			// query's own table to insert would throw.
			DataTable rows = query.Tables["BaseSetDataTable"].Copy();
			rows.Rows[0]["FactPrice"] = 99m;
			// A single unknown inventory code must make the whole insert fail, including the valid
			// price change on row 0.
			rows.Rows[1]["InventoryCode"] = "CP999";
			DataSet insert = Request("Chhs_ProductCost_Insert", "202612", "01");
			insert.Tables.Add(rows);
			// The file text is compared before and after to show that the refused insert wrote
			// nothing.
			string before = File.ReadAllText(DataFile);
			Assert.False(StaticVariable.sZENLEREXWebService.Execute(insert, ref result));
			Assert.Contains("CP999", result.Tables["Exception"].Rows[0]["Message"].ToString());
			Assert.Equal(before, File.ReadAllText(DataFile));
			StaticVariable.sZENLEREXWebService.Execute(Request("Chhs_ProductCost_Query", "202612", "01"), ref query);
			// The first row still reads 12.5, not the refused 99.
			Assert.Equal(12.5m, query.Tables[1].Rows[0]["FactPrice"]);
		}
	}
}

/*
 * Rounds money and unit prices to the decimal places set in StaticVariable, and asks the server
 * whether the current user holds a permission.
 */
using System;
using System.Data;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 公用函数
	/// </summary>
	public class CommonFunction
	{
		/// <summary>
		/// 金额按金额小数位四舍五入
		/// </summary>
		public static decimal MoneyDeci(decimal decValue)
		{
			// Away-from-zero rounding moves midpoints outward: with MoneyDecimal 2, 2.345 gives
			// 2.35 and -2.345 gives -2.35, where the default banker's rounding would give 2.34.
			return Math.Round(decValue, StaticVariable.MoneyDecimal, MidpointRounding.AwayFromZero);
		}
		/// <summary>
		/// 单价按单价小数位四舍五入
		/// </summary>
		public static decimal UnitPriceDeci(decimal decValue)
		{
			return Math.Round(decValue, StaticVariable.UnitPriceDecimal, MidpointRounding.AwayFromZero);
		}
		/// <summary>
		/// 权限验证：当前用户是否拥有该对象代码的权限(由服务器判断)
		/// </summary>
		public static bool Security(string objectCode)
		{
			DataSet MyDataSet = new AccessDataSet().CreatInDataSet("Security");
			DataTable dtSecurity = MyDataSet.Tables.Add("Security");
			dtSecurity.Columns.Add("ObjectCode");
			dtSecurity.Rows.Add(new object[] { objectCode });
			DataSet ReturnDataSet = null;
			// The answer is Execute's return value alone; whatever comes back in ReturnDataSet is
			// ignored.
			return StaticVariable.sZENLEREXWebService.Execute(MyDataSet, ref ReturnDataSet);
		}
	}
}

using System;
using System.Data;
using System.IO;
using ZENLEREX.WebService;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 全局静态变量
	/// </summary>
	public class StaticVariable
	{
		/// <summary>
		/// 应用服务器，所有界面经它的 Execute 调用对象代码
		/// </summary>
		public static ZENLEREXWebService sZENLEREXWebService;
		/// <summary>
		/// 提示窗口标题
		/// </summary>
		public static string MessageBoxTitle = "ZENLEREX 企业管理系统";
		/// <summary>
		/// 当前用户编码
		/// </summary>
		public static string UserCode = string.Empty;
		/// <summary>
		/// 金额小数位数
		/// </summary>
		public static int MoneyDecimal = 2;
		/// <summary>
		/// 单价小数位数
		/// </summary>
		public static int UnitPriceDecimal = 4;

		private static DataSet _StylesDataSet;
		/// <summary>
		/// 外观设置(程序目录下的 Styles.xml)
		/// </summary>
		public static DataSet StylesDataSet
		{
			get
			{
				if (_StylesDataSet == null)
				{
					_StylesDataSet = new DataSet();
					_StylesDataSet.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Styles.xml"));
				}
				return _StylesDataSet;
			}
		}
	}
}

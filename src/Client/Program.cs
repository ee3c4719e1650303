/*
 * Starts the client by putting the web service and the user code into StaticVariable, then runs
 * one of two product cost forms chosen by the arguments.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ZENLEREX.Client.Chhs;
using ZENLEREX.WebService;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client
{
	/// <summary>
	/// 程序入口
	/// </summary>
	public class Program
	{
		/// <summary>
		/// 参数：界面名称(Chhs_ProductCost 或 Chhs_ProductCostList)、用户编码(缺省为 admin)
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			StaticVariable.sZENLEREXWebService = new ZENLEREXWebService(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZENLEREXData.xml"));
			StaticVariable.UserCode = args.Length > 1 ? args[1] : "admin";
			Form frmScreen;
			// Any first argument other than Chhs_ProductCostList, or none, opens Chhs_ProductCost;
			// with no arguments at all it opens for user admin.
			if (args.Length > 0 && args[0] == "Chhs_ProductCostList")
				frmScreen = new Chhs_ProductCostList();
			else
			{
				frmScreen = new Chhs_ProductCost();
				frmScreen.Text = "产品成本调整";
			}
			Application.Run(frmScreen);
		}
	}
}

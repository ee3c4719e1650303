/*
 * Builds the request DataSet that CommonFunction and FrmBill start server calls from: a Parameter
 * table with one row holding the object code and StaticVariable.UserCode.
 */
using System;
using System.Data;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 组织调用应用服务器的数据集
	/// </summary>
	public class AccessDataSet
	{
		/// <summary>
		/// 创建输入数据集：参数表一行，含要执行的对象代码和当前用户编码
		/// </summary>
		public DataSet CreatInDataSet(string objectCode)
		{
			DataSet MyDataSet = new DataSet();
			DataTable dtParameter = MyDataSet.Tables.Add("Parameter");
			dtParameter.Columns.Add("ObjectCode");
			dtParameter.Columns.Add("UserCode");
			dtParameter.Rows.Add(new object[] { objectCode, StaticVariable.UserCode });
			return MyDataSet;
		}
	}
}

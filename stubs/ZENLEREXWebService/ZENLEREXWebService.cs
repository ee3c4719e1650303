// 替身：ZENLEREX 应用服务器。真服务器无法取得，这里是进程内的一个小类（不走网络），
// 按参数表里的对象代码在一个 DataSet XML 数据文件上做真实的查询和保存，数据变动时写回文件。
using System;
using System.Data;

namespace ZENLEREX.WebService
{
	/// <summary>
	/// 应用服务器替身
	/// </summary>
	public class ZENLEREXWebService
	{
		private string _DataFile;
		private DataSet _Data = new DataSet("ZENLEREXData");

		public ZENLEREXWebService(string dataFile)
		{
			_DataFile = dataFile;
			//入库单金额列为数值型
			DataTable dtProductIn = _Data.Tables.Add("ProductIn");
			foreach (string sColumn in "KjYearPeriod,WareHouseCode,InventoryCode,InventoryName".Split(','))
				dtProductIn.Columns.Add(sColumn);
			foreach (string sColumn in "FactInQuantity,FactPrice,FactInMoney,DiffMoney,ChhsPMoney".Split(','))
				dtProductIn.Columns.Add(sColumn, typeof(decimal));
			_Data.ReadXml(dataFile, XmlReadMode.InferSchema);
			_Data.AcceptChanges();
		}

		/// <summary>
		/// 执行参数表中的对象代码
		/// </summary>
		public bool Execute(DataSet inDataSet, ref DataSet outDataSet)
		{
			DataRow drParameter = inDataSet.Tables["Parameter"].Rows[0];
			string sObjectCode = drParameter["ObjectCode"].ToString();
			outDataSet = new DataSet();
			switch (sObjectCode)
			{
				case "Chhs_ProductCost_WareHouse":
					AddTable(outDataSet, _Data.Tables["WareHouse"], "ReturnTable");
					AddTable(outDataSet, _Data.Tables["CurrentPeriod"], "ReturnTableKjYearPeriod");
					return true;
				case "Chhs_ProductCost_Query":
					AddTable(outDataSet, inDataSet.Tables["QueryCondition"], "HeadTable");
					DataTable dtReturn = _Data.Tables["ProductIn"].Clone();
					dtReturn.TableName = "BaseSetDataTable";
					string sKjYearPeriod = KjYearPeriod(inDataSet);
					foreach (DataRow drWareHouse in inDataSet.Tables["Table1"].Rows)
						foreach (DataRow dr in _Data.Tables["ProductIn"].Rows)
							if (dr["KjYearPeriod"].ToString() == sKjYearPeriod && dr["WareHouseCode"].Equals(drWareHouse["WareHouseCode"]))
								dtReturn.ImportRow(dr);
					outDataSet.Tables.Add(dtReturn);
					return true;
				case "Chhs_ProductCost_Insert":
					sKjYearPeriod = KjYearPeriod(inDataSet);
					foreach (DataRow dr in inDataSet.Tables["BaseSetDataTable"].Rows)
					{
						DataRow drProductIn = FindProductIn(sKjYearPeriod, dr["WareHouseCode"].ToString(), dr["InventoryCode"].ToString());
						if (drProductIn == null)
						{
							_Data.RejectChanges();
							return Refuse(ref outDataSet, "没有此入库记录：" + dr["WareHouseCode"] + " " + dr["InventoryCode"]);
						}
						foreach (string sColumn in "FactPrice,FactInMoney,DiffMoney,ChhsPMoney".Split(','))
							drProductIn[sColumn] = dr[sColumn];
					}
					_Data.AcceptChanges();
					_Data.WriteXml(_DataFile);
					return true;
				case "Security":
					string sRight = inDataSet.Tables["Security"].Rows[0]["ObjectCode"].ToString();
					foreach (DataRow dr in _Data.Tables["Rights"].Rows)
						if (dr["UserCode"].ToString() == drParameter["UserCode"].ToString() && dr["ObjectCode"].ToString() == sRight)
							return true;
					return Refuse(ref outDataSet, "没有权限：" + sRight);
			}
			return Refuse(ref outDataSet, "未知的对象代码：" + sObjectCode);
		}

		private static string KjYearPeriod(DataSet inDataSet)
		{
			return inDataSet.Tables["QueryCondition"].Rows[0]["KjYearPeriod"].ToString();
		}

		private DataRow FindProductIn(string sKjYearPeriod, string sWareHouseCode, string sInventoryCode)
		{
			foreach (DataRow dr in _Data.Tables["ProductIn"].Rows)
				if (dr["KjYearPeriod"].ToString() == sKjYearPeriod && dr["WareHouseCode"].ToString() == sWareHouseCode && dr["InventoryCode"].ToString() == sInventoryCode)
					return dr;
			return null;
		}

		private static void AddTable(DataSet ds, DataTable dt, string sTableName)
		{
			DataTable dtCopy = dt.Copy();
			dtCopy.TableName = sTableName;
			ds.Tables.Add(dtCopy);
		}

		/// <summary>
		/// 拒绝：返回 false，输出数据集首表为 Exception
		/// </summary>
		private static bool Refuse(ref DataSet outDataSet, string sMessage)
		{
			outDataSet = new DataSet();
			DataTable dtException = outDataSet.Tables.Add("Exception");
			dtException.Columns.Add("Message");
			dtException.Rows.Add(new object[] { sMessage });
			return false;
		}
	}
}

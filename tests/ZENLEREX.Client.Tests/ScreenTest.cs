/*
 * Provides the shared setup and user actions for screen tests. Each test copies ZENLEREXData.xml
 * into its own temp file and connects a new service on it as admin, and Dispose closes the screen
 * and deletes that file. Test parallelization is disabled because the service and the user code
 * live in static StaticVariable fields. Modal dialogs are answered from a WinForms timer, because
 * ShowDialog blocks. Until and Wait keep the message loop running with DoEvents, so those timers
 * and the screens keep working while a test waits.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Client.Chhs;
using ZENLEREX.WebService;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZENLEREX.Client.Tests
{
	/// <summary>
	/// 界面测试的公用部分：每个测试一份数据文件，像 Program 一样连接服务器；模拟用户的操作
	/// </summary>
	public abstract class ScreenTest : IDisposable
	{
		protected string DataFile = Path.GetTempFileName();
		protected Form Screen;

		protected ScreenTest()
		{
			// GetTempFileName has already created the file, so overwrite must be true for the copy
			// to succeed.
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZENLEREXData.xml"), DataFile, true);
			Connect("admin");
		}

		protected void Connect(string userCode)
		{
			// Calling Connect again creates a new service on the same file, which lets a test
			// switch users.
			StaticVariable.sZENLEREXWebService = new ZENLEREXWebService(DataFile);
			StaticVariable.UserCode = userCode;
		}

		public void Dispose()
		{
			if (Screen != null)
				Screen.Dispose();
			File.Delete(DataFile);
		}

		/// <summary>
		/// 模态窗口出现时对它执行 action（ShowDialog 阻塞调用者，故用计时器）
		/// </summary>
		protected static void OnDialog(Func<Form, bool> match, Action<Form> action)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f.Visible && match(f))
					{
						// The timer is disposed before action runs, so later ticks cannot match
						// the same form again while action is blocked inside a nested dialog.
						timer.Dispose();
						action(f);
						return;
					}
			};
			timer.Start();
		}

		/// <summary>
		/// 提示窗口出现时记下其内容并关闭
		/// </summary>
		protected static string[] AnswerMessage()
		{
			// The text comes back in an array because the dialog appears later, and text[0] stays
			// null until it has been read.
			string[] text = new string[1];
			OnDialog(f => f.GetType().Name == "MessageBoxForm", f =>
			{
				text[0] = (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
				f.Close();
			});
			return text;
		}

		protected static void Until(Func<bool> condition)
		{
			// The loop polls every 20 ms for up to 20 seconds, and the final assert fails the test
			// if the condition never held.
			for (DateTime end = DateTime.Now.AddSeconds(20); !condition() && DateTime.Now < end; Thread.Sleep(20))
				Application.DoEvents();
			Assert.True(condition());
		}

		protected static void Wait(int milliseconds)
		{
			for (DateTime end = DateTime.Now.AddMilliseconds(milliseconds); DateTime.Now < end; Thread.Sleep(20))
				Application.DoEvents();
		}

		/// <summary>
		/// 打开界面：首次激活时弹出查询条件窗口，在其中执行 answer
		/// </summary>
		protected T Open<T>(T screen, Action<Chhs_ProductCostQc> answer) where T : Form
		{
			bool answered = false;
			OnDialog(f => f is Chhs_ProductCostQc, f => { answer((Chhs_ProductCostQc)f); answered = true; });
			Screen = screen;
			screen.Show();
			// This waits until the condition dialog has been answered and is no longer the last
			// open form.
			Until(() => answered && !(Application.OpenForms[Application.OpenForms.Count - 1] is Chhs_ProductCostQc));
			return screen;
		}

		protected static void SelectAll(Chhs_ProductCostQc qc)
		{
			Click(qc, "AllSelectButton");
			Click(qc, "OkButton");
		}

		protected static void Click(Form form, string buttonName)
		{
			((Button)form.Controls.Find(buttonName, true)[0]).PerformClick();
		}

		protected static void ClickTool(Form form, string tag)
		{
			ToolBar toolBar = (ToolBar)form.Controls.Find("toolBarBase", true)[0];
			foreach (ToolBarButton button in toolBar.Buttons)
				if (tag.Equals(button.Tag))
					typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(toolBar, new object[] { new ToolBarButtonClickEventArgs(button) });
		}

		protected static GridInput Grid(Form form, string name)
		{
			return (GridInput)form.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// 用户在单元格中录入 text 并结束编辑
		/// </summary>
		protected static void Edit(GridInput grid, int row, string column, string text)
		{
			// The row numbers used here count the grid's fixed rows, so with one fixed row, row 1
			// is DataGridView row 0.
			grid.CurrentCell = ((DataGridView)grid).Rows[row - grid.Rows.Fixed].Cells[column];
			Assert.True(grid.BeginEdit(true));
			grid.EditingControl.Text = text;
			grid.EndEdit();
		}

		/// <summary>
		/// 网格中某列等于 value 的行
		/// </summary>
		protected static int FindRow(GridInput grid, string column, string value)
		{
			// The returned index counts fixed rows, which suits Edit, and the method returns -1
			// when no row matches.
			for (int i = grid.Rows.Fixed; i < grid.Rows.Count; i++)
				if (value.Equals(grid[i, column]))
					return i;
			return -1;
		}
	}
}

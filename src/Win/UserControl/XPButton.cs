/*
 * Declares enums for button shape and style and a Button subclass that stores a shape, a style, an
 * operation state and three per-state flags; nothing here uses them to change the button's drawing
 * or Enabled.
 */
using System;
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 按钮外观类型
	/// </summary>
	public class emunType
	{
		/// <summary>
		/// Each enum has a single member, so BtnShape and BtnStyle default to Ellipse and Silver.
		/// </summary>
		public enum BtnShape { Ellipse }
		public enum XPStyle { Silver }
	}

	/// <summary>
	/// XP 风格按钮
	/// </summary>
	public class XPButton : Button
	{
		#region 定义变量
		private emunType.BtnShape _BtnShape;
		private emunType.XPStyle _BtnStyle;
		private int _OperationState;
		private bool _StateAdd;
		private bool _StateBrowse;
		private bool _StateUpdate;
		#endregion

		#region 公开属性
		public emunType.BtnShape BtnShape
		{
			get{return _BtnShape;}
			set{_BtnShape = value;}
		}
		public emunType.XPStyle BtnStyle
		{
			get{return _BtnStyle;}
			set{_BtnStyle = value;}
		}
		/// <summary>
		/// 窗体操作状态
		/// </summary>
		public int OperationState
		{
			get{return _OperationState;}
			set{_OperationState = value;}
		}
		/// <summary>
		/// 新增状态下可用
		/// </summary>
		public bool StateAdd
		{
			get{return _StateAdd;}
			set{_StateAdd = value;}
		}
		/// <summary>
		/// 浏览状态下可用
		/// </summary>
		public bool StateBrowse
		{
			get{return _StateBrowse;}
			set{_StateBrowse = value;}
		}
		/// <summary>
		/// 修改状态下可用
		/// </summary>
		public bool StateUpdate
		{
			get{return _StateUpdate;}
			set{_StateUpdate = value;}
		}
		#endregion
	}
}

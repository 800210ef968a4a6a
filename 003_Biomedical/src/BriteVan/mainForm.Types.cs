/*
 * Holds types nested in the main form: delegate types that take a control and a value to set on
 * it, fixed-layout structs matching the headers of Windows device-broadcast messages, and the
 * sendstatus enum.
 */
using System.IO.Ports;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Biomedical;


namespace BriteVan
{
	/// <summary>
	/// Description of mainForm.
	/// </summary>
	public partial class mainForm : Form
	{
		#region  IP设置修改年月日委托定义
		private delegate void CallBackButton(Button btn, string text);//按钮委托
		private delegate void CallBackCombox(ComboBox combo, string index);
		private delegate void CallBackGroupBox(GroupBox gb, object obj);
		private delegate void CallBackLabel(Label lab, string mess);
		private delegate void CallBackRichTextBox(RichTextBox rtb, string mess);
		// 【USB 热插拔检测相关】
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		struct DEV_BROADCAST_HDR
		{
			/// <summary>
			/// Sequential layout with Pack = 1 gives three 4-byte fields, 12 bytes, with no
			/// padding, so the struct can be read straight from message memory.
			/// </summary>
			public uint dbch_size;
			public uint dbch_devicetype;
			public uint dbch_reserved;
		}
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		protected struct DEV_BROADCAST_PORT_Fixed
		{
			/// <summary>
			/// Holds only the fixed header fields, leaving out the variable-length port name that
			/// follows them in memory.
			/// </summary>
			public uint dbcp_size;
			public uint dbcp_devicetype;
			public uint dbcp_reserved;
		};
		/// <summary>
		/// Values run 0 to 3; eMax comes after the real states.
		/// </summary>
		enum sendstatus { eNone = 0, eSendCommand, eStatus, eMax };
		#endregion
	}
}

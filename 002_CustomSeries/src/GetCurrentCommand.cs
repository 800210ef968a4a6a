using System;
using System.Windows.Forms;

namespace CustomSeries
{
    /// <summary>
    ///  获取本设备自身 BB 号 、密码   ；  透传目标设备的 BB号
    /// </summary>
    public partial class GetCurrentCommand : UserControl
    {
        /// <summary>
        /// Each index property holds only the parameter number; the click handlers wrap it into
        /// "BBF+GETPARA={n}\r" before sending.
        /// </summary>
        public string GetIndex { get; set; }               // "BBF+GETPARA=9"     获取本设备  BB  号
        public string PassIndex{ get;set; }                // "BBF+GETPARA=10"    获取本设备长密码
        public string RemoteIndex { get; set; }            // "BBF+GETPARA=17"    获取目标设备 BB 号
        public GetCurrentCommand()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Left null, the buttons build the command and send nothing.
        /// </summary>
        public Action<string> SendCommand { get; set; }


        /// <summary>
        /// 获取本机BB段号
        /// </summary>
        private void btnGetDeviceBB_Click(object sender, EventArgs e)
        {
            // The trailing carriage return ends the command in the text sent out.
            string cmd = string.Format("BBF+GETPARA={0}\r", GetIndex);
            if (SendCommand != null)
            {
                SendCommand(cmd);
            }
           
        }

        /// <summary>
        /// 获取本机密码
        /// </summary>
        private void btnGetDevicePassword_Click(object sender, EventArgs e)
        {
            string cmd = string.Format("BBF+GETPARA={0}\r", PassIndex);
            if (SendCommand != null)
            {
                SendCommand(cmd);
            }
        }

        /// <summary>
        /// 获取目标设备 BB号
        /// </summary>
        private void btnGetTragetBB_Click(object sender, EventArgs e)
        {
            string cmd = string.Format("BBF+GETPARA={0}\r", RemoteIndex);
            if (SendCommand != null)
            {
                SendCommand(cmd);
            }
        }
        /// <summary>
        /// Delegate type used to marshal SetLabelText back onto the label's UI thread.
        /// </summary>
        delegate void SetLabel(string text);
        private void SetLabelText(string text)
        {
            // Receiver may be called from a non-UI thread, so the label is only written on the
            // thread that owns it.
            if (this.labStatus.InvokeRequired)
            {
                this.labStatus.Invoke(new SetLabel(SetLabelText), new string[]{text});
            }
            else
            {
                this.labStatus.Text = text;
            }
        }

        /// <summary>
        /// All three prefixes are checked on every call, so when one reply matches several, the
        /// last match decides the label text.
        /// </summary>
        public void Receiver(string text)
        {
            string prefix = string.Format("+Para:{0},", GetIndex);
            int index = text.IndexOf(prefix);
            // The text must hold the whole prefix and the 16-char value after it, which is taken
            // right past the prefix ("+Para:9," is 8 chars, "+Para:15," is 9).
            if (index >= 0 && text.Length >= index + 16 + prefix.Length)
            {
                string BB = text.Substring(index + prefix.Length, 16);
                SetLabelText(string.Format("本设备BB号是{0}", BB));
            }
            prefix = string.Format("+Para:{0},", PassIndex);
            index = text.IndexOf(prefix);
            if (index>=0&&text.Length >= index + prefix.Length)
            {
                // The password has no fixed length; everything from the end of the prefix to the
                // end of the text is shown.
                string Password = text.Substring(index + prefix.Length, text.Length - index - prefix.Length);
                SetLabelText(string.Format("本设备密码是{0}", Password));
            }
            prefix = string.Format("+Para:{0},", RemoteIndex);
            index = text.IndexOf(prefix);
            if (index>=0&& text.Length >= index + 16 + prefix.Length)
            {
                string RemoteBB = text.Substring(index + prefix.Length, 16);
                SetLabelText(string.Format("透传目标BB号是{0}", RemoteBB));
            }
        }

    }
}

/*
 * Hosts one SerialPage filling the form and forwards callback and closeotherserialPort to it, so
 * the main form can treat it like another page.
 */
using System;
using System.Windows.Forms;

namespace SerialDebug
{
    /// <summary>
    /// 调试工具窗体，嵌在主窗体的 panDebug 里，内容是一个串口页
    /// </summary>
    public class frmMain : Form
    {
        readonly BriteVan.SerialPage page = new BriteVan.SerialPage() { Dock = DockStyle.Fill };

        public Action callback
        {
            get { return page.callback; }
            set { page.callback = value; }
        }

        public frmMain()
        {
            Controls.Add(page);
        }

        public void closeotherserialPort()
        {
            page.closeotherserialPort();
        }
    }
}

/*
 * Gives each product page its own serial port with a port list, a baud list, an open/close button
 * and a status label. Opening first runs callback so the owner can close other ports. A scan
 * thread calls UpdateComboBox, which renames list entries to full device names only while the port
 * is closed.
 */
using System;
using System.IO.Ports;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace BriteVan
{
    /// <summary>
    /// 产品页的串口部分：每页自己的串口、串口号、波特率和打开/关闭按钮。
    /// </summary>
    public class SerialPage : UserControl
    {
        //匹配COMx
        readonly Regex comid = new Regex(@"COM([0-9]{1,3})");
        protected SerialPort serialPort = new SerialPort();
        protected ComboBox comboBoxCom = new ComboBox();
        protected ComboBox comboBoxBaudRate = new ComboBox();
        protected Button buttonOpen = new Button();
        protected Label labStatus = new Label();

        /// <summary>
        /// 打开本页串口前调用，由主窗体关闭其它串口
        /// </summary>
        public Action callback;

        /// <summary>
        /// Both lists start on their first item, and DropDownList stops typing, so Text is always
        /// one of the items.
        /// </summary>
        public SerialPage()
        {
            comboBoxCom.DropDownStyle = ComboBoxStyle.DropDownList;
            for (int i = 1; i <= 20; i++) comboBoxCom.Items.Add("COM" + i);
            comboBoxCom.SelectedIndex = 0;
            comboBoxBaudRate.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxBaudRate.Items.AddRange(new object[] { "9600", "19200", "38400", "57600", "115200" });
            comboBoxBaudRate.SelectedIndex = 0;
            comboBoxCom.SetBounds(10, 10, 160, 20);
            comboBoxBaudRate.SetBounds(180, 10, 90, 20);
            buttonOpen.SetBounds(280, 9, 90, 23);
            labStatus.SetBounds(10, 40, 400, 20);
            buttonOpen.Text = "打开串口";
            buttonOpen.Click += new EventHandler(buttonOpen_Click);
            Controls.AddRange(new Control[] { comboBoxCom, comboBoxBaudRate, buttonOpen, labStatus });
            Size = new System.Drawing.Size(600, 400);
        }

        /// <summary>
        /// A click on an open port only closes it and skips callback. Any failure in naming,
        /// parsing or opening shows in labStatus and leaves the button saying 打开串口.
        /// </summary>
        private void buttonOpen_Click(object sender, EventArgs e)
        {
            if (serialPort.IsOpen)
            {
                closeotherserialPort();
                return;
            }
            callback?.Invoke();
            try
            {
                // The regex takes the bare name from a renamed entry, so "USB Serial (COM5)" gives
                // COM5.
                serialPort.PortName = comid.Match(comboBoxCom.Text).Value;
                serialPort.BaudRate = int.Parse(comboBoxBaudRate.Text);
                serialPort.Open();
                buttonOpen.Text = "关闭串口";
                labStatus.Text = "";
            }
            catch (Exception ex)
            {
                labStatus.Text = ex.Message;
            }
        }

        /// <summary>
        /// 关闭本页串口，按钮恢复为“打开串口”
        /// </summary>
        public void closeotherserialPort()
        {
            try
            {
                // Close errors are swallowed so the button is always reset.
                if (serialPort.IsOpen) serialPort.Close();
            }
            catch
            {
            }
            buttonOpen.Text = "打开串口";
        }

        /// <summary>
        /// 刷新串口：0 把 COMn 换成设备名，2 先恢复 COMn 再扫描；由扫描线程调用
        /// </summary>
        public void UpdateComboBox(int type)
        {
            // Device names are read on the calling thread; only the list change goes through
            // Invoke.
            string[] names = CustomSeries.VifyUserName.GetHardwareInfo("Name");
            if (InvokeRequired)
            {
                Invoke(new Action<int, string[]>(SetComboxCom), type, names);
            }
            else
            {
                SetComboxCom(type, names);
            }
        }

        void SetComboxCom(int type, string[] names)
        {
            // 串口打开时不改列表
            if (serialPort.IsOpen) return;
            // Type 2 turns renamed entries back into bare COMn so IndexOf below finds them again;
            // with any other type a renamed entry stays as it is.
            if (type == 2)
            {
                for (int k = 0; k < comboBoxCom.Items.Count; k++)
                {
                    Match m = comid.Match(comboBoxCom.Items[k].ToString());
                    if (m.Success) comboBoxCom.Items[k] = m.Value;
                }
            }
            if (names == null) return;
            foreach (string name in names)
            {
                Match m = comid.Match(name);
                // "X (COM5)" finds item 4, which takes the full name and is selected; ports above
                // COM20 have no entry, and the last match stays selected.
                int k = m.Success ? comboBoxCom.Items.IndexOf(m.Value) : -1;
                if (k >= 0)
                {
                    comboBoxCom.Items[k] = name;
                    comboBoxCom.SelectedIndex = k;
                }
            }
        }
    }
}

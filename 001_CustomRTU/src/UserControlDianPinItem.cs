/*
 * One GPIO row of a pin-configuration panel: the operator picks a mode, fills up to two
 * parameters, and pressing the button builds a BBF+IOSET command line that is handed to the
 * SendCommand callback. Setting IDX relabels the row and binds the mode list; the selection
 * handler records modeCode and enables the parameter boxes that mode uses; btnSet_Click later
 * reads modeCode and those boxes to format the command.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CustomRTU
{
    public partial class UserControlDianPinItem : UserControl
    {
        /// <summary>
        /// Pin number shown in the title and sent as the first IOSET field; it starts at 1 until
        /// IDX is assigned.
        /// </summary>
        private int _idx = 1;

        /// <summary>
        /// Maps each mode label to the numeric code sent in the IOSET command; every label in
        /// modesWithSampling and modesWithoutSampling must have an entry here.
        /// </summary>
        private Dictionary<string, int> modeCodes = new Dictionary<string, int>() { { "关闭", 0 }, { "输入", 1 }, { "数字输出", 2 }, { "电压采样", 3 }, { "电流采样", 4 }, { "数字输入", 5 } };

        private List<string> modesWithSampling = new List<string>() { "关闭", "输入", "数字输出", "电压采样", "电流采样", "数字输入" };
        private List<string> modesWithoutSampling = new List<string>() { "关闭", "输入", "数字输出", "数字输入" };

        public int IDX
        {
            get { return _idx; }
            set
            {
                _idx = value;
                labTitle.Text = string.Format("GPIO{0}", _idx);

                // Pins below 7 get the list with the voltage and current sampling modes; for
                // example IDX = 7 shows "GPIO7" and offers only four modes.
                if (_idx < 7)
                {
                    comboModel.DataSource = modesWithSampling;
                    comboModel.SelectedIndex = 0;
                }
                else
                { 
                    comboModel.DataSource = modesWithoutSampling;
                    comboModel.SelectedIndex = 0;
                }
            }
        }

        public UserControlDianPinItem()
        {
            InitializeComponent();

            toolTip1.SetToolTip(tbParam1, "提示");
            toolTip2.SetToolTip(tbParam2, "提示");

            // Selecting "关闭" here runs the selection handler once, so modeCode is 0 and both
            // parameter boxes start disabled.
            comboModel.SelectedIndex = 0;
        }

        /// <summary>
        /// Written only by the selection handler and read by btnSet_Click, so the button always
        /// sends the mode last chosen in the combo box.
        /// </summary>
        private int modeCode = 0;
        /// <summary>
        /// Runs when IDX swaps the data source and when the selection changes; empty text (no item
        /// bound yet) is skipped. Texts absent from modeCodes would throw KeyNotFoundException, so
        /// list entries must match its keys.
        /// </summary>
        private void comboModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            string text = comboModel.Text;
            if (string.IsNullOrEmpty(text)) return;

            // The mode code comes from the item text through modeCodes, not from the list position,
            // because modesWithoutSampling omits modes 3 and 4: for "数字输入" in that list,
            // SelectedIndex is 3 but the code is 5.
            modeCode = modeCodes[text];
            switch (modeCode)
            {
                case 0:
                case 5:
                    tbParam1.Enabled = false;
                    tbParam2.Enabled = false;
                    toolTip1.ToolTipTitle = "";
                    toolTip2.ToolTipTitle = "";
                    tbParam1.Text = "";
                    tbParam2.Text = "";
                    break;

                // Modes 1 and 2 keep any text already typed in the first box and clear only the
                // second.
                case 1:
                    tbParam1.Enabled = true;
                    tbParam2.Enabled = false;
                    toolTip1.ToolTipTitle = "模拟电平阈值(0.01~2.54)";
                    toolTip2.ToolTipTitle = "";
                    tbParam2.Text = "";
                    break;

                case 2:
                    tbParam1.Enabled = true;
                    tbParam2.Enabled = false;
                    toolTip1.ToolTipTitle = "IO口的输出状态";
                    toolTip2.ToolTipTitle = "";
                    tbParam2.Text = "";
                    break;

                // Sampling modes enable both boxes and keep their text, so the two coefficient
                // values carry over when switching between modes 3 and 4.
                case 3:
                case 4:
                    tbParam1.Enabled = true;
                    tbParam2.Enabled = true;
                    toolTip1.ToolTipTitle = "系数分子";
                    toolTip2.ToolTipTitle = "系数分母";
                    break;
            }
        }

        /// <summary>
        /// Returns true only when the text parses as a float within the inclusive range; a parse
        /// failure is caught and gives false. For example "2.54" with min 0.01 and max 2.54 is
        /// accepted.
        /// </summary>
        private bool isValidValue(string text, float min, float max)
        {
            try
            {
                float f = float.Parse(text);
                if (f >= min && f <= max)
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            // Parameter text is trimmed and placed in the command as typed; it is not checked
            // against any range here.
            string text = "";

            switch (modeCode)
            {
                case 0:// 关闭
                case 5:// 数字输入
                    text = string.Format("BBF+IOSET={0},{1}\r\n", IDX, modeCode);
                    break;

                case 1:// 输入
                    if (string.IsNullOrEmpty(tbParam1.Text.Trim()))
                    {
                        text = string.Format("BBF+IOSET={0},{1}\r\n", IDX, modeCode);
                    }
                    else
                    {
                        text = string.Format("BBF+IOSET={0},{1},{2}\r\n", IDX, modeCode, tbParam1.Text.Trim());
                    }
                    break;

                case 2:// 数字输出
                    if (string.IsNullOrEmpty(tbParam1.Text.Trim()))
                    {
                        text = string.Format("BBF+IOSET={0},{1}\r\n", IDX, modeCode);
                    }
                    else
                    {
                        text = string.Format("BBF+IOSET={0},{1},{2}\r\n", IDX, modeCode, tbParam1.Text.Trim());
                    }
                    break;

                case 3:
                case 4:
                    // A second box filled while the first is empty still yields the four-field
                    // form, for example IDX 2, mode 3, empty and "10" gives "BBF+IOSET=2,3,,10".
                    if (string.IsNullOrEmpty(tbParam1.Text.Trim()) && string.IsNullOrEmpty(tbParam2.Text.Trim()))
                    {
                        text = string.Format("BBF+IOSET={0},{1}\r\n", IDX, modeCode);
                    }
                    else if (string.IsNullOrEmpty(tbParam2.Text.Trim()))
                    {
                        text = string.Format("BBF+IOSET={0},{1},{2}\r\n", IDX, modeCode, tbParam1.Text.Trim());
                    }
                    else
                    {
                        text = string.Format("BBF+IOSET={0},{1},{2},{3}\r\n", IDX, modeCode, tbParam1.Text.Trim(), tbParam2.Text.Trim());
                    }
                    break;
            }

            if (string.IsNullOrEmpty(text)) return;

            // With no callback assigned, the built command is discarded.
            if (SendCommand != null)
            {
                SendCommand(text);
            }
        }
        public Action<string> SendCommand { get; set; }
    }
}

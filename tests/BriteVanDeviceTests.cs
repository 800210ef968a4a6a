using System;
using System.IO.Ports;
using System.Windows.Forms;
using BriteVan;
using CustomSeries;
using Xunit;

namespace Tests
{
    /// <summary>
    /// BriteVan's jobs that need a stand-in: the page controls' ports and the tabs' receive handlers on
    /// the serial device (Mono raises no DataReceived, so the test calls the handler once the device has
    /// answered; Func_ConnectCom cannot open a tab's port under Mono, so the test opens it), and the GSM
    /// tab's auto-applied BB number from the account service.
    /// </summary>
    public partial class BriteVanTests
    {
        /// <summary>Waits for cond on the device while the form's thread handles the worker's log Invokes.</summary>
        static void Pump(SerialDevice dev, Func<bool> cond)
        {
            Assert.True(dev.WaitFor(() => { Application.DoEvents(); return cond(); }));
        }

        static SerialPort OpenOn(SerialDevice dev, string port)
        {
            SerialPort sp = F<SerialPort>(port);
            sp.PortName = dev.PortName;
            sp.Open();
            return sp;
        }

        static T Page<T>(string page, string field)
        {
            return (T)typeof(SerialPage).GetField(field, Any).GetValue(F<SerialPage>(page));
        }

        /// <summary>Picks COM7 on the page and presses its open button.</summary>
        static void OpenPage(string page)
        {
            Page<ComboBox>(page, "comboBoxCom").SelectedItem = "COM7";
            typeof(SerialPage).GetMethod("buttonOpen_Click", Any).Invoke(F<SerialPage>(page), new object[] { null, EventArgs.Empty });
        }

        /// <summary>Whether the page's port is open; its button says the opposite action.</summary>
        static bool PageOpen(string page)
        {
            bool open = Page<SerialPort>(page, "serialPort").IsOpen;
            Assert.Equal(open ? "关闭串口" : "打开串口", Page<Button>(page, "buttonOpen").Text);
            return open;
        }

        [Fact]
        public void OpeningAPagePortClosesTheOthersAndSoDoesTheGsmTabOpen()
        {
            Run(() =>
            {
                using (new SerialDevice("COM7"))
                {
                    Open();
                    OpenPage("customSeries1");
                    Assert.True(PageOpen("customSeries1"));
                    OpenPage("loraParamSet1");
                    Assert.False(PageOpen("customSeries1"));
                    Assert.True(PageOpen("loraParamSet1"));
                    // under Mono Func_ConnectCom then throws at ReceivedBytesThreshold, after the pages are closed
                    Record.Exception(() => Click("buttonOpen_Click"));
                    Assert.False(PageOpen("loraParamSet1"));
                }
            });
        }

        /// <summary>One tab's receive handler: a value the device cannot read is answered +SETPARA:ERROR
        /// (logged as a failure), the burn's last answer logs 设置完毕, and a query answer marks the item.</summary>
        static void Receive(string port, string start, string handler, string log, string field)
        {
            using (var dev = new SerialDevice("COM7"))
            {
                Open();
                SerialPort sp = OpenOn(dev, port);
                CommandFormat cf = CommandFormat.Instance;
                RichTextBox rtb = F<RichTextBox>(log);
                string value = F<TextBox>(field).Text;
                F<TextBox>(field).Text = "a;b";
                Click(start);
                Pump(dev, () => dev.Answers.Count == cf.getSendCommandResult().Length);
                Call(handler, sp, null);
                Assert.Contains("命令返回结果：+SETPARA:ERROR\n设置--> 返回结果--〉失败", rtb.Text);
                Assert.DoesNotContain("设置完毕", rtb.Text);
                Click(start);

                F<TextBox>(field).Text = value;
                int answers = dev.Answers.Count;
                Click(start);
                Pump(dev, () => dev.Answers.Count == answers + cf.getSendCommandResult().Length);
                Call(handler, sp, null);
                Assert.Contains("设置完毕", rtb.Text);

                sp.Open(); // the handler closed it to reopen with the new framing, which Mono cannot
                cf.SendSelectCommands();
                Pump(dev, () => dev.Answers.Count == answers + cf.getSendCommandResult().Length + 1);
                Call(handler, sp, null);
                Assert.True(cf.commands[0].IsSuccess);
                cf.Close();
            }
        }

        [Fact]
        public void GsmReceiveHandlerMatchesTheDevicesAnswers()
        {
            Run(() => Receive("serialPort", "btnSetCmd_Click", "serialPort_DataReceived", "rtbDataAccept", "tbServer1HostName"));
        }

        [Fact]
        public void LanReceiveHandlerMatchesTheDevicesAnswers()
        {
            Run(() => Receive("serialPort_lan", "btnSetCmd_lan_Click", "serialPort_DataReceived_lan", "rtbDataAccept_lan", "tbServer1HostName_lan"));
        }

        [Fact]
        public void WifiReceiveHandlerMatchesTheDevicesAnswers()
        {
            Run(() => Receive("serialPort_wifi", "btnSubmit_wifi_Click", "serialPortwifi_DataReceived", "rtbDataAccept_setwifi", "tbTargetAddress_wifi"));
        }

        [Fact]
        public void GsmAutoBBAppliesForANumberAndBurnsItAs15()
        {
            Run(() =>
            {
                using (var dev = new SerialDevice("COM7"))
                {
                    Open();
                    OpenOn(dev, "serialPort");
                    F<CheckBox>("checkBoxAutogenerateGSMBB").Checked = true;
                    F<TextBox>("tbDeviceBBPwd").Text = "";
                    string nui;
                    using (new AccountServiceStub())
                    {
                        Click("btnSetCmd_Click");
                        nui = F<TextBox>("tbDeviceBBActId").Text;
                        LoginResult account = VifyUserName.GetAdminUserList(nui, "12345678");
                        Assert.Equal("paraburn", account.NAME);
                        Pump(dev, () => dev.Params.ContainsKey(15));
                        Assert.Equal(nui, dev.Params[15]);
                        Assert.Equal("12345678", dev.Params[16]);
                    }
                    Click("btnSetCmd_Click");
                    // the service is down now: nothing is built or started
                    Assert.Equal("自动申请BB号失败", MessageOf("btnSetCmd_Click"));
                    Assert.Equal(nui, F<TextBox>("tbDeviceBBActId").Text);
                    Assert.Equal("开始烧录", F<Button>("btnSetCmd").Text);
                }
            });
        }
    }
}

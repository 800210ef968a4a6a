using System;
using System.IO.Ports;
using System.Text;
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
        /// (logged as a failure), the burn's last answer logs 设置完毕 and sets the port to the chosen 8N2
        /// for its reopen, and a query answer marks the item.</summary>
        static void Receive(string port, string start, string handler, string log, string field, string framing, int index8N2)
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
                F<ComboBox>(framing).SelectedIndex = index8N2;
                typeof(mainForm).GetField("comboBoxComText", Any).SetValue(form, dev.PortName); // as the tab's open sets it
                int answers = dev.Answers.Count;
                Click(start);
                Pump(dev, () => dev.Answers.Count == answers + cf.getSendCommandResult().Length);
                Call(handler, sp, null);
                Assert.Contains("设置完毕", rtb.Text);
                Assert.Equal(StopBits.Two, sp.StopBits);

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
            Run(() => Receive("serialPort", "btnSetCmd_Click", "serialPort_DataReceived", "rtbDataAccept", "tbServer1HostName", "comboBox_ckset", 4));
        }

        [Fact]
        public void LanReceiveHandlerMatchesTheDevicesAnswers()
        {
            Run(() => Receive("serialPort_lan", "btnSetCmd_lan_Click", "serialPort_DataReceived_lan", "rtbDataAccept_lan", "tbServer1HostName_lan", "comboBox_lanckset", 3));
        }

        [Fact]
        public void WifiReceiveHandlerMatchesTheDevicesAnswers()
        {
            Run(() => Receive("serialPort_wifi", "btnSubmit_wifi_Click", "serialPortwifi_DataReceived", "rtbDataAccept_setwifi", "tbTargetAddress_wifi", "comboBox_setckwifi", 3));
        }

        [Fact]
        public void AssistantSendsTextOrHexAndShowsAndEchoesWhatComesBack()
        {
            Run(() =>
            {
                const string answer = "+Para:15,1234567890ABCDEF\r\n";
                using (var dev = new SerialDevice("COM7", "15=1234567890ABCDEF"))
                {
                    Open();
                    SerialPort sp = OpenOn(dev, "serialPort_tiaoshi");
                    // as the assistant's 打开串口 sets it once Func_ConnectCom has opened the port
                    typeof(mainForm).GetField("flagComConnected", Any).SetValue(form, true);
                    RichTextBox area = F<RichTextBox>("richTextBox_zs_dataacceptarea");
                    F<CheckBox>("checkBox_zs_jiahuiche").Checked = true;
                    F<TextBox>("textBox_zs_senddataarea").Text = "BBF+GETPARA=15";
                    Click("btn_zs_datasend_Click");
                    Assert.True(dev.WaitFor(() => dev.Answers.Count == 1));
                    Assert.Equal("BBF+GETPARA=15\r", dev.Received[0]);
                    Call("serialPortwifi_tiaoshi_DataReceived", sp, null);
                    Assert.Equal(answer, area.Text);
                    Assert.Equal("15", F<Label>("lab_zs_datasendarea").Text);
                    Assert.Equal("27", F<Label>("lab_zs_acceptareacount").Text);

                    // hex both ways, and 自动回复 writes what arrived back to the device
                    area.Clear();
                    F<CheckBox>("cb_zs_sendhexshowdata").Checked = true;
                    F<CheckBox>("checkBox_zs_accpetdatahexshow").Checked = true;
                    F<CheckBox>("checkBox_zs_autoreply").Checked = true;
                    F<TextBox>("textBox_zs_senddataarea").Text = "4242462B474554504152413D3135";
                    Click("btn_zs_datasend_Click");
                    Assert.True(dev.WaitFor(() => dev.Answers.Count == 2));
                    Assert.Equal("BBF+GETPARA=15\r", dev.Received[1]);
                    Call("serialPortwifi_tiaoshi_DataReceived", sp, null);
                    Assert.Equal(BitConverter.ToString(Encoding.ASCII.GetBytes(answer)).Replace('-', ' ') + " \n", area.Text);
                    Assert.True(dev.WaitFor(() => dev.Received.Count == 3));
                    Assert.Equal(answer, dev.Received[2]);
                    Assert.Equal("57", F<Label>("lab_zs_datasendarea").Text);
                    Assert.Equal("54", F<Label>("lab_zs_acceptareacount").Text);
                }
            });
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

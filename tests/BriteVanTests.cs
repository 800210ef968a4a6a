/*
 * Drives BriteVan's main form without ever showing it. Every test body goes through Run, which
 * executes it in a fresh AppDomain whose appSettings come from an edited copy of the config and
 * whose working directory is a temp folder. Inside the body, Open must come first, because F,
 * Call, Click and every helper built on them read the static form that Open sets. Private controls
 * and handlers are reached by reflection. MessageOf closes the modal boxes a handler raises, and
 * Saved rereads the config copy from disk to see what the form wrote back.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using BriteVan;
using CustomSeries;
using Xunit;

namespace Tests
{
    /// <summary>
    /// BriteVan's main window as Program creates it. Each test runs in its own AppDomain whose config
    /// file is a fresh copy of BriteVan.exe.config in a new folder, which is also the working
    /// directory: the form loads its settings from the copy and saves to it (a process reads its
    /// appSettings once, so one domain per test).
    /// </summary>
    public partial class BriteVanTests
    {
        /// <summary>
        /// Public and non-public instance members, because the form's controls, counters and click
        /// handlers are private.
        /// </summary>
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        /// <summary>
        /// Static fields exist once per AppDomain, so each Run domain has its own form here, and
        /// the test's own domain never sets it.
        /// </summary>
        static mainForm form;

        /// <summary>
        /// Each setting is "key=value" and overwrites the value of the existing add element with
        /// that key; First throws if the key is absent. The split stops at the first '=', so a
        /// value may itself contain '='. Example: "comboBaudRase=4" stores "4".
        /// </summary>
        static void Run(CrossAppDomainDelegate body, params string[] settings)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory, cwd = Environment.CurrentDirectory;
            // The "N" format gives 32 hex digits with no hyphens, so each call gets its own
            // folder.
            string dir = Path.Combine(Path.GetTempPath(), "britevan-" + Guid.NewGuid().ToString("N"));
            string cfg = Path.Combine(Directory.CreateDirectory(dir).FullName, "BriteVan.exe.config");
            // The template is always the built config beside the test binaries, so settings never
            // carry over from an earlier test.
            XDocument doc = XDocument.Load(Path.Combine(bin, "BriteVan.exe.config"));
            foreach (string kv in settings)
            {
                string[] p = kv.Split(new[] { '=' }, 2);
                doc.Descendants("add").First(a => (string)a.Attribute("key") == p[0]).SetAttributeValue("value", p[1]);
            }
            doc.Save(cfg);
            // The domain loads assemblies from the test bin folder but reads its configuration
            // from the edited copy.
            AppDomain domain = AppDomain.CreateDomain(dir, null, new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = cfg });
            // The working directory is process-wide, so it is switched for the callback; files the
            // form writes relative to it, such as sendhistory.txt and logs, land in the temp
            // folder.
            Environment.CurrentDirectory = dir;
            string error;
            try
            {
                domain.SetData("body", body);
                domain.DoCallBack(InDomain);
                // Stays null when the body finished without throwing.
                error = (string)domain.GetData("error");
            }
            finally
            {
                // The working directory is restored first, so the temp folder is no longer current
                // when it is deleted.
                Environment.CurrentDirectory = cwd;
                AppDomain.Unload(domain);
                Directory.Delete(dir, true);
            }
            // On failure, the message is the exception text carried back from the other domain.
            Assert.True(error == null, error);
        }

        // xunit's assertion exceptions do not cross domains: the failure comes back as text
        static void InDomain()
        {
            // Catches every exception, assertion failures included, and stores its full text where
            // Run reads it; on success "error" is never set.
            try { ((CrossAppDomainDelegate)AppDomain.CurrentDomain.GetData("body"))(); }
            catch (Exception e) { AppDomain.CurrentDomain.SetData("error", e.ToString()); }
        }

        /// <summary>
        /// A second call replaces the form, so later F and Call calls see the new instance. The
        /// form is constructed but never shown.
        /// </summary>
        static mainForm Open()
        {
            return form = new mainForm();
        }

        /// <summary>
        /// GetField returns null for a misspelled name, and the following GetValue then throws
        /// NullReferenceException. T must match what the field holds, or the cast throws.
        /// </summary>
        static T F<T>(string name)
        {
            return (T)typeof(mainForm).GetField(name, Any).GetValue(form);
        }

        /// <summary>
        /// Reflection wraps any exception the method throws in a TargetInvocationException; a void
        /// method returns null.
        /// </summary>
        static object Call(string method, params object[] args)
        {
            return typeof(mainForm).GetMethod(method, Any).Invoke(form, args);
        }

        /// <summary>
        /// Passes the form as sender, matching the (object, EventArgs) signature of the handlers.
        /// </summary>
        static void Click(string handler)
        {
            Call(handler, form, EventArgs.Empty);
        }

        /// <summary>
        /// Reads the file rather than ConfigurationManager, so the result is what the form saved,
        /// not the values cached at load time.
        /// </summary>
        static string Saved(string key)
        {
            return XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile).Descendants("add")
                .First(a => (string)a.Attribute("key") == key).Attribute("value").Value;
        }

        /// <summary>Runs a click that ends in a MessageBox, closes the box and returns its text.</summary>
        static string MessageOf(string handler)
        {
            return MessageOf(() => Click(handler));
        }

        /// <summary>
        /// The action blocks inside the modal loop of the box it opens. A Windows Forms timer ticks
        /// on that same thread inside the loop, so every 100 ms the tick finds the box, keeps its
        /// text and closes it, and the action can return. If several boxes appear, the last one
        /// closed wins; if none appears, the result is null.
        /// </summary>
        static string MessageOf(Action action)
        {
            string text = null;
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The open forms are copied first, because closing one changes
                // Application.OpenForms while it is being walked.
                foreach (Form f in new ArrayList(Application.OpenForms))
                {
                    if (f.GetType().Name != "MessageBoxForm") continue;
                    text = (string)f.GetType().GetField("msgbox_text", Any).GetValue(f);
                    f.Close();
                }
            };
            timer.Start();
            // Disposing the timer stops further ticks even when the action throws.
            try { action(); } finally { timer.Dispose(); }
            return text;
        }

        /// <summary>
        /// Polls at most 200 times with 50 ms sleeps, so about 10 seconds. DoEvents lets queued UI
        /// work run, which is how text from the worker thread can reach the box while this thread
        /// waits. The final Contains fails with the text if it never arrived.
        /// </summary>
        static void WaitForLog(string rtb, string text)
        {
            for (int i = 0; i < 200 && !F<RichTextBox>(rtb).Text.Contains(text); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.Contains(text, F<RichTextBox>(rtb).Text);
        }

        /// <summary>Start on one tab: the frames it builds, the group locked while its thread logs the
        /// closed port, and Stop unlocking it.</summary>
        static void Burn(string button, string group, string log, params string[] items)
        {
            // The first click starts a run: the singleton CommandFormat is filled from the tab's
            // fields, and each item is expected somewhere in the joined frames, as
            // "number,value;".
            Click(button + "_Click");
            string frames = string.Join("", CommandFormat.Instance.getSendCommandResult());
            foreach (string item in items) Assert.Contains(item, frames);
            Assert.False(F<GroupBox>(group).Enabled);
            Assert.Equal(F<CommUtilLang>("language").btnSetCmdStop, F<Button>(button).Text);
            // No serial port is ever opened here, so the closed-port message is the sign that the
            // worker thread is running.
            WaitForLog(log, "串口已经断开，不能发送命令");
            // The same handler toggles; the second click stops the run, re-enables the group and
            // restores the start text.
            Click(button + "_Click");
            Assert.True(F<GroupBox>(group).Enabled);
            Assert.Equal(F<CommUtilLang>("language").btnSetCmdStart, F<Button>(button).Text);
        }

        [Fact]
        public void SettingsLoadIntoTheirFieldsAndPages()
        {
            Run(() =>
            {
                Open();
                Assert.Equal("dev.example", F<TextBox>("tbServer1HostName").Text);
                Assert.Equal("打开", F<ComboBox>("comboBoxHeartUse").Text);
                Assert.Equal("点对点透传模式", F<ComboBox>("comboWorkModel").Text);
                Assert.Equal("57600", F<ComboBox>("comboBaudRase").Text);
                Assert.Equal("8E1", F<ComboBox>("comboBox_setckwifi").Text);
                Assert.Equal("6543210987654321", F<TextBox>("ttbTuiBBAciId_lan").Text);
                Assert.Equal("115200", F<ComboBox>("comboBaudRase_lan").Text);
                Assert.Equal(250, F<int>("interval_time"));
                Assert.Equal("打开串口", F<Button>("buttonOpen").Text);
                // the constructor ran to its end: type 1 hides the debug page, the log folder is set
                Assert.Null(F<TabPage>("tabPage7").Parent);
                Assert.NotNull(F<TabPage>("tabPage10").Parent);
                Assert.Equal(Environment.CurrentDirectory, F<TextBox>("tbPath").Text);
            }, "tbServer1HostName=dev.example", "comboBaudRase=4", "comboBox_setckwifi=2",
               "ttbTuiBBAciId_lan=6543210987654321", "comboBaudRase_lan=4", "interval_time=250", "type=1", "comboWorkModel=1");
            // in English the same entries and the fields after them load, and LAN Start starts on the first press
            Run(() =>
            {
                Open();
                Assert.Equal("On", F<ComboBox>("comboBoxHeartUse").Text);
                Assert.Equal("Point-to-point passthrough mode", F<ComboBox>("comboWorkModel").Text);
                // tbAPNName is not among the settings set here, so this checks that loading
                // reached fields listed after the changed ones.
                Assert.Equal("CMNET", F<TextBox>("tbAPNName").Text);
                Burn("btnSetCmd_lan", "gbGSMParam_lan", "rtbDataAccept_lan", "17,6543210987654321;");
                Assert.Equal("6543210987654321", Saved("ttbTuiBBAciId_lan"));
            }, "isLanguageEN=true", "comboWorkModel=1", "ttbTuiBBAciId_lan=6543210987654321");
            // a setting that cannot be read is shown
            Run(() => Assert.NotNull(MessageOf(() => Open())), "IsLogo=yes");
        }

        [Fact]
        public void GetButtonsOnEachTabAskForTheBurnedBBNumberPasswordAndTarget()
        {
            Run(() =>
            {
                Open();
                foreach (string name in new[] { "getCurrentCommandGSM", "getCurrentCommandLAN", "getCurrentCommandWIFI" })
                {
                    // Each tab has its own GetCurrentCommand. Its SendCommand is replaced by a
                    // delegate that only collects text, so no port is needed.
                    var get = F<GetCurrentCommand>(name);
                    string sent = "";
                    get.SendCommand = s => sent += s;
                    foreach (string b in new[] { "btnGetDeviceBB", "btnGetDevicePassword", "btnGetTragetBB" })
                        typeof(GetCurrentCommand).GetMethod(b + "_Click", Any).Invoke(get, new object[] { get, EventArgs.Empty });
                    // The three buttons are pressed in this order, so the queries for 15, 16 and
                    // 17 must arrive in that order, each ending in \r.
                    Assert.Equal("BBF+GETPARA=15\rBBF+GETPARA=16\rBBF+GETPARA=17\r", sent);
                }
            });
        }

        [Fact]
        public void LanguageSwitchChangesTheTextsAndIsSaved()
        {
            Run(() =>
            {
                Open();
                object[] heartUse = F<ComboBox>("comboBoxHeartUse").Items.Cast<object>().ToArray();
                object[] workModel = F<ComboBox>("comboWorkModel").Items.Cast<object>().ToArray();
                // Checking the radio button switches the language and saves it at once; no other
                // step is needed before Saved sees "true".
                F<RadioButton>("radioButton2").Checked = true;
                foreach (string button in new[] { "buttonOpen", "buttonOpen_lan", "button_zs_openseriesport" })
                    Assert.Equal("Open", F<Button>(button).Text);
                Assert.Equal("Start ParaBurn", F<Button>("btnSetCmd").Text);
                Assert.Equal("Start ParaBurn", F<Button>("btnSetCmd_lan").Text);
                Assert.Equal("true", Saved("isLanguageEN"));
                F<RadioButton>("radioButton1").Checked = true;
                Assert.Equal("打开串口", F<Button>("buttonOpen").Text);
                // After switching back, the item lists must equal the ones captured before the
                // switch, order included.
                Assert.Equal(heartUse, F<ComboBox>("comboBoxHeartUse").Items.Cast<object>().ToArray());
                Assert.Equal(workModel, F<ComboBox>("comboWorkModel").Items.Cast<object>().ToArray());
                Assert.Equal("false", Saved("isLanguageEN"));
            });
        }

        [Fact]
        public void GsmStartBurnsTheFieldsAndSavesThem()
        {
            Run(() =>
            {
                Open();
                F<TextBox>("tbServer1HostName").Text = "dev.example";
                F<TextBox>("tbDeviceBBActId").Text = "1234567890123456";
                F<TextBox>("tbHeartContext").Text = "AB";
                F<ComboBox>("comboBox_ckset").SelectedIndex = 2;
                F<ComboBox>("comboAdd1").SelectedIndex = 31;
                F<TextBox>("tbAddValue1").Text = "x";
                // Setting Text to an existing item selects it; the config then stores the item's
                // index, "1", not its text.
                F<ComboBox>("comboBoxHeartUse").Text = "打开";
                F<ComboBox>("comboWorkModel").Text = "点对点透传模式";
                // With the heartbeat text AB, the expected heartbeat frame is 52,4142.
                Burn("btnSetCmd", "gbGSMParam", "rtbDataAccept",
                     "1,dev.example;", "15,1234567890123456;", "51,1;", "52,4142;", "10,1;", "55,9600;", "58,1;", "30,x;");
                Assert.Equal("dev.example", Saved("tbServer1HostName"));
                Assert.Equal("1", Saved("comboBoxHeartUse")); // loads back as 打开 / 点对点透传模式, see the settings test
                Assert.Equal("1", Saved("comboWorkModel"));
                Assert.Equal("1234567890123456", Saved("tbDeviceBBActId"));
                Assert.Equal("2", Saved("comboBox_ckset"));
            });
        }

        [Fact]
        public void LanStartBurnsTheFieldsAndSavesThem()
        {
            Run(() =>
            {
                Open();
                F<TextBox>("tbServer1HostName_lan").Text = "lan.example";
                F<TextBox>("tbLanStaticIP").Text = "192.168.1.9";
                F<ComboBox>("comboBox_landhcpuse").SelectedIndex = 0;
                F<ComboBox>("comboBox_lanckset").SelectedIndex = 3;
                Burn("btnSetCmd_lan", "gbGSMParam_lan", "rtbDataAccept_lan",
                     "1,lan.example;", "25,0;", "26,192.168.1.9;", "58,3;", "52,70696E67;");
                Assert.Equal("lan.example", Saved("tbServer1HostName_lan"));
                Assert.Equal("3", Saved("comboBox_lanckset"));
            });
        }

        [Fact]
        public void WifiStartBurnsTheFieldsAndSavesThem()
        {
            Run(() =>
            {
                Open();
                F<TextBox>("tbStationSSID_wifi").Text = "home";
                F<ComboBox>("comboBox_wifiWorkmodel_wifi").SelectedIndex = 1;
                F<ComboBox>("comboBoxWifiDesType").SelectedIndex = 4;
                // With the hex box checked, the heartbeat text must be hex, and 70696E67 is
                // accepted.
                F<CheckBox>("checkBoxWifiHearPackHex").Checked = true;
                F<TextBox>("tbHeartpackagecontext_wifi").Text = "70696E67";
                Burn("btnSubmit_wifi", "groupBox_setwifi", "rtbDataAccept_setwifi", "43,home;", "12,2;", "34,4;");
                Assert.Equal("home", Saved("tbStationSSID_wifi"));
                Assert.Equal("1", Saved("comboBox_wifiWorkmodel_wifi"));
                // Each Start rebuilds the command list, so command 43's query reflects the options
                // in force at that press: first with a trailing \r, then without it once
                // checkBoxWifiHuanhang is checked.
                Assert.Equal("BBF+GETPARA=43\r", CommandFormat.Instance.commands.First(c => c.Number == 43).SelectCommand);
                F<CheckBox>("checkBoxWifiHuanhang").Checked = true; // 不加回车
                Burn("btnSubmit_wifi", "groupBox_setwifi", "rtbDataAccept_setwifi", "43,home;");
                Assert.Equal("BBF+GETPARA=43", CommandFormat.Instance.commands.First(c => c.Number == 43).SelectCommand);
            });
        }

        [Fact]
        public void GsmHexHeartbeatIsCheckedBeforeAnythingIsBuiltOrSaved()
        {
            Run(() =>
            {
                Open();
                F<CheckBox>("cbGSMHeartPackContext").Checked = true;
                F<TextBox>("tbHeartContext").Text = "12G";
                // The check runs before anything else: no commands are built, the config keeps its
                // earlier heartbeat, and the group stays enabled.
                Assert.Equal("Hex数据格式不对。", MessageOf("btnSetCmd_Click"));
                Assert.Empty(CommandFormat.Instance.commands);
                Assert.Equal("ping", Saved("tbHeartContext"));
                Assert.True(F<GroupBox>("gbGSMParam").Enabled);
                // "123" is refused although every character is a hex digit, while "0aF9" passes
                // with mixed case.
                Assert.False((bool)Call("isCheckChar", "123"));
                Assert.True((bool)Call("isCheckChar", "0aF9"));
            });
        }

        [Fact]
        public void AssistantKeepsItsSendHistoryAndReadsHexText()
        {
            Run(() =>
            {
                Open();
                // Without text in the box, the send is refused before the port is even considered.
                Assert.Equal("不能发送空数据", MessageOf("btn_zs_datasend_Click"));
                F<TextBox>("textBox_zs_senddataarea").Text = "0D0A41";
                Assert.Equal("串口没有打开，不能发送空数据", MessageOf("btn_zs_datasend_Click"));
                MessageOf("btn_zs_datasend_Click");
                // Two sends of the same text leave it in the history file once.
                Assert.Equal(new[] { "0D0A41" }, File.ReadAllLines("sendhistory.txt"));
                // A new form reads the history file from the working directory and lists the entry
                // first.
                Open();
                Assert.Equal("0D0A41", F<ComboBox>("comboBox_zhushou_historydata").Items[0]);
                // Hex text is read two digits per byte: 0D0A41 gives 0x0D, 0x0A, 0x41. An odd
                // digit count or a non-hex digit gives null.
                Assert.Equal(new byte[] { 0x0D, 0x0A, 0x41 }, (byte[])Call("getStringToBytes", "0D0A41"));
                Assert.Null(Call("getStringToBytes", "0D0"));
                Assert.Null(Call("getStringToBytes", "0G"));
            });
        }

        [Fact]
        public void SavedataWritesAndRotatesLogFilesInTheChosenFolder()
        {
            Run(() =>
            {
                Open();
                F<TextBox>("tbLogName").Text = "com3_";
                Call("savedata", "hello");
                Call("savedata", "again");
                // Raising the byte counter above savefilesize (101 > 100) makes the next savedata
                // start a new file with the next index and reset the counter to 0.
                typeof(mainForm).GetField("zs_acceptdatabytes", Any).SetValue(form, 101L);
                Call("savedata", "next");
                // Log files are named by the prefix from tbLogName, then a middle part matched by
                // the wildcard, then _index.txt; each savedata call adds one line.
                string[] first = Directory.GetFiles(".", "com3_*_0.txt"), second = Directory.GetFiles(".", "com3_*_1.txt");
                Assert.Equal(new[] { "hello", "again" }, File.ReadAllLines(Assert.Single(first)));
                Assert.Equal(new[] { "next" }, File.ReadAllLines(Assert.Single(second)));
                Assert.Equal(0L, F<long>("zs_acceptdatabytes"));
            }, "savefilesize=100");
        }
    }
}

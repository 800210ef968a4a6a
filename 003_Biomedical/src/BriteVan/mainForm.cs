/*
 * Main window of a parameter-setting tool that shares several serial-port pages with a set of
 * embedded controls and a debug form. The constructor loads the UI text, reads the "type",
 * "IsUseIcon", "IsLogo" and "isLanguageEN" app settings to choose which tabs stay visible, and
 * gives each embedded control a callback. When a control invokes its callback, that callback
 * closes every serial port owned by the form and by the other controls, so only one page holds a
 * port at a time. Port lists are refreshed on a worker thread and written into the combo boxes
 * through Invoke on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using SerialDebug;
using System.IO.Ports;
using System.Configuration;
using System.Text.RegularExpressions;
using System.IO;
using CustomSeries;

namespace BriteVan
{
    public partial class mainForm : Form
    {
        //避免重复发送指令
        private Queue<String> sendcmds = new Queue<string>();

        //各种参数标识
        bool flagComConnected = false;

        /// <summary>
        /// Derived from Type in the constructor: true for Type 0 or 1, false for any other value;
        /// it shows the three auto-generate check boxes and enables the three account ID text
        /// boxes.
        /// </summary>
        private bool isOwnUse = true;
        /// <summary>
        /// Parsed from the "type" app setting; stays 0 when that setting is missing or empty.
        /// </summary>
        private int Type = 0;
        /// <summary>
        /// Read from the required "IsUseIcon" app setting; false removes tabPage6 and tabPage3 and
        /// sets the window title to "ParaBurnTool".
        /// </summary>
        private bool IsUseIcon = true;

        //匹配COMx
        readonly Regex comid = new Regex(@"COM([0-9]{1,3})");
        /// <summary>
        /// Holds the display strings; SetEN or SetCN must run before ChangeLanguageUI copies the
        /// strings onto the controls.
        /// </summary>
        CommUtilLang language = new CommUtilLang();
        string GSMHeartPackContext = "";
        string GSMLoginPackContext = "";
        /// <summary>
        /// Compared with the exact text "true", so a missing setting or any other spelling, such as
        /// "True", selects Chinese.
        /// </summary>
        string isLanguageEN = "false";
        /// <summary>
        /// Read by ChangeLanguageUI: 0 picks the target address and port captions, 1 picks the
        /// local ones, and any other value leaves the captions as they were.
        /// </summary>
        int comboBox_SocketWorkModel_wifi_SelectedIndex = 0;
        /// <summary>
        /// Filled from sendhistory.txt in the constructor, in file order, and kept in step with
        /// comboBox_zhushou_historydata.
        /// </summary>
        List<string> listhistoy = new List<string>();
        /// <summary>
        /// Set to the process's current directory at startup, the same value shown in tbPath.
        /// </summary>
        string savelogfold = "";
        //调试工具窗体
        SerialDebug.frmMain frmFileSend;
        //设备插拔消息
        const int WM_DEVICE_CHANGE = 0x0219;
        //Hex数据允许的字符
        string hexChars = "0123456789ABCDEFabcdef";

        //各页的串口设置和烧录参数
        string comboBoxComText = "";
        string comboBoxDataBitsText = "";
        string comboBoxStopBitsText = "";
        string comboBoxParityText = "";
        string comboBoxBaudRateTextCmd = "";
        /// <summary>
        /// These selected indexes are kept as strings, unlike the int indexes declared below them.
        /// </summary>
        string comboBoxCom_SelectedIndex = "0";
        string comboBoxBaudRate_SelectedIndex = "0";
        string comboBoxParity_SelectedIndex = "0";
        string comboBoxStopBits_SelectedIndex = "0";
        string comboBoxDataBits_Selected = "0";
        int comboBoxHeartUse_SelectedIndex = 0;
        int comboWorkModel_SelectedIndex = 0;
        int comboBaudRase_SelectedIndex = 0;
        int comboBoxGSMLoginUse_SelectedIndex = 0;
        int comboBox_ckset_SelectedIndex = 0;
        int comboBoxHeartUse_lan_SelectedIndex = 0;
        int comboWorkModel_lan_SelectedIndex = 0;
        int comboBaudRase_lan_SelectedIndex = 0;
        int comboBoxLANLoginUse_SelectedIndex = 0;
        int comboBox_landhcpuse_SelectedIndex = 0;
        int comboBox_lanckset_SelectedIndex = 0;
        int comboBoxCom_setwifi_SelectedIndex = 0;
        int comboBoxBaudRate_setwifi_SelectedIndex = 0;
        int comboBoxParity_setwifi_SelectedIndex = 0;
        int comboBoxStopBits_setwifi_SelectedIndex = 0;
        int comboBoxDataBits_setwifi_SelectedIndex = 0;
        int comboBox_WorkModel_wifi_Selected = 0;
        int comboBox_wifiWorkmodel_wifi_SelectedIndex = 0;
        int comboBox_heartpackageonoff_wifi_SelectedIndex = 0;
        int comboBox_seriesbaserate_wifi_SelectedIndex = 0;
        string comboBox_seriesbaserate_wifi_Selected = "";
        int comboBox_setckwifi_SelectedIndex = 0;
        int comboBoxWifiStationDHCPUse_SelectedIndex = 0;
        int comboBoxWifiAPNumber_SelectedIndex = 0;
        int comboBoxWifiAPHeidap_SelectedIndex = 0;
        int comboBoxWifiDesType_SelectedIndex = 0;
        int comboBoxWIFILoginPackUse_SelectedIndex = 0;
        string LanHeartContext = "";
        string LanLoginPckContext = "";
        string WifiHeartContext = "";
        string WifiLoginPckContext = "";
        bool IscheckBoxGSMHuanhangChecd = true;
        bool ischeckBoxLanHuanhang = true;
        bool ischeckBoxWifiHuanhang = true;
        bool ischeckBoxAutogenerateGSMBB = false;
        bool ischeckBoxAutoGenerateLANBBAcut = false;
        bool ischeckBoxAutoGenerateWifiBB = false;
        bool cbCheckGSMCommand_Checked = false;
        bool cbCheckLanCommand_Checked = false;
        bool cbCheckWifiCommand_Checked = false;
        bool isSendWifiCommandSuccess = false;

        //串口助手
        long zs_acceptdatabytes = 0;
        long zs_fasongdatabytescount = 0;
        bool zs_autoreply = false;
        bool zs_showtime = false;
        bool zs_stopacceptdata = false;
        bool zs_sendhexshowdata = false;
        bool isZsAcceptdataShowHex = false;
        bool is_zs_acceptdataautosave = false;
        bool ischeckBox_zs_jiahuiche = false;
        bool ischeckBox_zsjiahuanhang = false;
        int autoSendInterval = 1000;
        int interval_time = 0;
        long LastTime = 0;
        /// <summary>
        /// Both worker threads start out null, meaning no thread has been created yet.
        /// </summary>
        Thread tAutoSendMsg = null;
        Thread tSendData = null;
        string zhushoufilePath = "";
        bool isSendFileRunning = false;
        bool isPauseSendFile = false;
        bool IsSendFileCommand = false;
        int SendFileCommandInterval = 1;

        //日志保存
        readonly object _lock = new object();
        string FILE_NAME = null;
        string LogStr = "";
        int log_index = 0;
        long _tempfilesize = 0;
        /// <summary>
        /// Runs the setup in this order: designer layout, UI strings and port handlers, settings,
        /// debug form, control callbacks, tab removal, and a first port scan. InitializeComponent
        /// runs before the try, so an exception from it is not caught here.
        /// </summary>
        public mainForm()
        {
            // Every step below runs inside one try; an exception at any point skips the remaining
            // setup steps and shows its message.
            InitializeComponent();
            try
            {
                //UI上的解释信息保存到变量里面
                InitUI();
                // AppSettings returns null for a missing key; IsNullOrEmpty covers that case and
                // the empty one.
                string tmpType = ConfigurationManager.AppSettings["type"];
                if (!string.IsNullOrEmpty(tmpType))
                {
                    // int.Parse throws on text that is not an integer; the catch below then shows
                    // the message, and every later setup step is skipped.
                    Type = int.Parse(tmpType);
                }
                // A missing "IsUseIcon" setting throws here, and the tab and callback setup after
                // this line is skipped; the catch below says why.
                IsUseIcon = bool.Parse(ConfigurationManager.AppSettings["IsUseIcon"]);
                // Runs after InitUI, which already attached the serial handlers and applied the
                // language strings.
                InitUIText();
                //窗体关闭的消息
                FormClosing += form_closing;
                // Creates frmFileSend; the callbacks assigned below reach it with "?.", so a
                // callback that runs before this point skips it.
                InitDebug();
                // The send history is loaded only inside this check, so when customSeries1 is null
                // the history list and combo box stay empty.
                if (customSeries1 != null)
                {
                    // Each callback closes the ports of every owner except the control that
                    // invokes it.
                    customSeries1.callback = InitCustomSeries;
                    //获取主机设置命令历史
                    if (File.Exists("sendhistory.txt"))
                    {
                        // The path is relative to the current directory; every line, including
                        // blank and duplicate lines, is added in file order.
                        string[] history = File.ReadAllLines("sendhistory.txt");
                        foreach (string h in history)
                        {
                            listhistoy.Add(h);
                            comboBox_zhushou_historydata.Items.Add(h);
                        }
                    }
                }

                if (loraParamSet1 != null)
                {
                    loraParamSet1.callback = InitCustomlora;
                }
                if (ucsharoru1 != null)
                {
                    ucsharoru1.callback = InitUShaoru;
                }
                if (uc2G4GConfig1 != null)
                {
                    uc2G4GConfig1.callback = InitUShaoru2G4G;
                }
                if (customMQTTSet1 != null)
                {
                    customMQTTSet1.callback = InitMQTT;
                }
                if (ucother1 != null)
                {
                    ucother1.callback = InitUOther;
                }
                if (ucshoaroown1 != null)
                {
                    ucshoaroown1.callback = Initucshoaroown;
                }
                //自己用，公司用
                switch (Type)
                {
                    case 0:
                        isOwnUse = true;
                        break;
                    case 1:
                        isOwnUse = true;
                        // Setting a TabPage's Parent to null takes it out of its TabControl.
                        tabPage7.Parent = null;
                        break;
                    default:
                        isOwnUse = false;
                        tabPage7.Parent = null;
                        tabPage10.Parent = null;
                        break;
                }
                //Icon图标
                if (!IsUseIcon)
                {
                    // The IsLogo block below can remove these same pages again; clearing a Parent
                    // that is already null is harmless.
                    tabPage6.Parent = null;
                    tabPage3.Parent = null;
                    this.Text = "ParaBurnTool";
                }
                //自己用的工具取消参数加密
                checkBoxAutogenerateGSMBB.Visible = isOwnUse;
                tbDeviceBBActId.Enabled = isOwnUse;

                checkBoxAutoGenerateLANBBAcut.Visible = isOwnUse;
                tbDeviceBBActId_lan.Enabled = isOwnUse;

                checkBoxAutoGenerateWifiBB.Visible = isOwnUse;
                tbBasicsAccountBB_wifi.Enabled = isOwnUse;


                // Starts the first port scan with mode 0, which replaces bare "COMn" entries with
                // their full device names.
                UpdateComboBox(0);

                // Also shown in tbPath, so the log folder defaults to the folder the program was
                // started from.
                tbPath.Text = System.Environment.CurrentDirectory;
                savelogfold = tbPath.Text;
                //是否会loagon上
                if (!bool.Parse(ConfigurationManager.AppSettings["IsLogo"]))
                {
                    // Runs after ChangeLanguageUI, so this title replaces the language string set
                    // in InitUI.
                    this.Text = "ParaBurnTool";
                    tabPage10.Parent = null;
                    tabPage3.Parent = null;
                    tabPage6.Parent = null;
                }
            }
            catch (Exception ex)
            {
                // Only the message is shown; the form still opens with whatever setup finished
                // before the exception.
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// 初始化调试工具页面
        /// </summary>
        void InitDebug()
        {
            // Embeds a whole Form inside panDebug: TopLevel must be false before a Form can take a
            // Parent, and removing the border and docking with Fill make it look like part of the
            // page.
            frmFileSend = new SerialDebug.frmMain();
            frmFileSend.Dock = DockStyle.Fill;
            frmFileSend.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            frmFileSend.TopLevel = false;
            frmFileSend.Parent = panDebug;
            // The debug form invokes InitFile to make the other pages release their ports.
            frmFileSend.callback = InitFile;
            frmFileSend.Show();
        }

        /// <summary>
        /// Releases every port except the debug form's own, since the debug form is the one that
        /// invokes this.
        /// </summary>
        void InitFile()
        {
            // The embedded controls are called without null checks here, unlike in the
            // constructor, so each must exist when a callback runs.
            ucsharoru1.closeotherserialPort();
            closeotherserialPort(serialPort, buttonOpen);
            closeotherserialPort(serialPort_lan, buttonOpen_lan);
            closeotherserialPort(serialPort_wifi, buttonOpen_setwifi);
            closeotherserialPort(serialPort_tiaoshi, button_zs_openseriesport);

            loraParamSet1.closeotherserialPort();
            customSeries1.closeotherserialPort();
            customMQTTSet1.closeotherserialPort();
            ucother1.closeotherserialPort();
            uc2G4GConfig1.closeotherserialPort();
            ucshoaroown1.closeotherserialPort();
        }
        /// <summary>
        /// 刷新串口
        /// </summary>
        /// <param name="type"></param>
        void UpdateComboBox(int type)
        {
            // Runs on a new foreground thread so the UI thread stays free; combo box changes are
            // passed back through Invoke in SetComboxCom.
            new Thread(() =>
            {
                // Mode 0 writes device names over bare port names, and mode 2 first restores every
                // combo to bare names and then runs the same scan. Any other mode skips the local
                // scan but is still passed on to the embedded controls below.
                switch (type)
                {
                    //自动更新串口，去掉COM1
                    case 0: //自动扫描
                        string[] names = CustomSeries.VifyUserName.GetHardwareInfo("Name");
                        if (names != null)
                        {
                            foreach (string portName in names)
                            {
                                // The unanchored pattern finds the first "COM" followed by up to
                                // three digits, e.g. "USB Serial Port (COM12)" yields "COM12".
                                Match match = comid.Match(portName);
                                if (match.Success)
                                {
                                    // Replaces the combo entry equal to match.Value, e.g. "COM12",
                                    // with the full device name.
                                    InitComBoxCom(match.Value, portName, type);
                                }
                            }
                        }
                        break;
                    case 2:
                        // Restoring first matters: once an entry holds a device name,
                        // IndexOf("COM12") no longer finds it, so a plain rescan could not update
                        // it, and a port that has gone away would keep its old name.
                        InitComBoxCom("", "", 2);
                        string[] rescanNames = CustomSeries.VifyUserName.GetHardwareInfo("Name");
                        if (rescanNames != null)
                        {
                            foreach (string portName in rescanNames)
                            {
                                Match match = comid.Match(portName);
                                if (match.Success)
                                {
                                    InitComBoxCom(match.Value, portName, 0);
                                }
                            }
                        }
                        break;
                }
                // The embedded controls get the same mode and refresh their own lists.
                if (customSeries1 != null) customSeries1.UpdateComboBox(type);
                if (loraParamSet1 != null) loraParamSet1.UpdateComboBox(type);
                if (uc2G4GConfig1 != null) uc2G4GConfig1.UpdateComboBox(type);
                if (ucsharoru1 != null) ucsharoru1.UpdateComboBox(type);
                if (ucshoaroown1 != null) ucshoaroown1.UpdateComboBox(type);
            }).Start();
        }
        /// <summary>
        /// Delegate used to re-enter SetComboxCom on the thread that owns the combo box.
        /// </summary>
        delegate void CBSetComboxCom(ComboBox combo, string name, string nameinfo, int type);

        /// <summary>
        /// Invoke blocks the calling worker thread until the UI thread has run the same method with
        /// the same arguments, and then the InvokeRequired check is false.
        /// </summary>
        void SetComboxCom(ComboBox combo, string name, string nameinfo, int type)
        {
            if (combo == null) return;
            if (combo.InvokeRequired)
            {
                combo.Invoke(new CBSetComboxCom(SetComboxCom), combo, name, nameinfo, type);
            }
            else
            {
                // Cases 0 and 1 do the same work, and neither adds a port that is not already in
                // the list; case 2 turns the entries back into bare port names.
                switch (type)
                {
                    //添加
                    case 0:
                        // IndexOf matches the whole item text exactly, so only an entry that is
                        // still the bare "COMn" name is found.
                        int k1 = combo.Items.IndexOf(name);
                        //如果串口号有改变，代理收集
                        if (k1 >= 0)
                        {
                            combo.Items[k1] = nameinfo;
                            // Each port found is also selected, so after a scan the combo shows
                            // the last matching port in the order the hardware query returned
                            // them.
                            combo.SelectedIndex = k1;
                        }
                        break;
                    case 1:
                        int k11 = combo.Items.IndexOf(name);
                        //如果串口号有改变，代理收集
                        if (k11 >= 0)
                        {
                            combo.Items[k11] = nameinfo;
                            combo.SelectedIndex = k11;
                        }
                        break;
                    //串口号恢复
                    case 2:
                        // The list is edited in place and its count stays the same, so indexing by
                        // i stays valid.
                        for (int i = 0; i < combo.Items.Count; i++)
                        {
                            // Items are converted with ToString because the collection holds
                            // objects.
                            Match match = comid.Match(combo.Items[i].ToString());
                            if (match.Success)
                            {
                                // match.Value is the matched "COMn" part, e.g. "USB Serial (COM3)"
                                // becomes "COM3".
                                combo.Items[i] = match.Value;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// A combo whose port is already open is skipped, so the port in use keeps the text it
        /// showed when it was opened.
        /// </summary>
        void InitComBoxCom(string name, string nameinfo, int type)
        {
            // Any exception, such as one raised while invoking onto a closing form, is discarded
            // so the scan thread carries on.
            try
            {
                if (!serialPort.IsOpen)
                {
                    SetComboxCom(comboBoxCom, name, nameinfo, type);
                }
                if (!serialPort_lan.IsOpen)
                {
                    SetComboxCom(comboBoxCom_lan, name, nameinfo, type);
                }
                if (!serialPort_wifi.IsOpen)
                {
                    SetComboxCom(comboBoxCom_setwifi, name, nameinfo, type);
                }
                if (!serialPort_tiaoshi.IsOpen)
                {
                    SetComboxCom(comboBox_zs_chuankouhao, name, nameinfo, type);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Assigned to uc2G4GConfig1; closes every port except that control's own.
        /// </summary>
        void InitUShaoru2G4G()
        {

            closeotherserialPort(serialPort, buttonOpen);
            closeotherserialPort(serialPort_lan, buttonOpen_lan);
            closeotherserialPort(serialPort_wifi, buttonOpen_setwifi);
            closeotherserialPort(serialPort_tiaoshi, button_zs_openseriesport);
            loraParamSet1.closeotherserialPort();
            customSeries1.closeotherserialPort();
            ucsharoru1.closeotherserialPort();
            customMQTTSet1.closeotherserialPort();
            ucother1.closeotherserialPort();
            frmFileSend?.closeotherserialPort();
            ucshoaroown1.closeotherserialPort();
        }

        /// <summary>
        /// Assigned to customMQTTSet1; closes every port except that control's own.
        /// </summary>
        void InitMQTT()
        {

            closeotherserialPort(serialPort, buttonOpen);
            closeotherserialPort(serialPort_lan, buttonOpen_lan);
            closeotherserialPort(serialPort_wifi, buttonOpen_setwifi);
            closeotherserialPort(serialPort_tiaoshi, button_zs_openseriesport);
            loraParamSet1.closeotherserialPort();
            customSeries1.closeotherserialPort();
            ucsharoru1.closeotherserialPort();
            uc2G4GConfig1.closeotherserialPort();
            ucother1.closeotherserialPort();
            frmFileSend?.closeotherserialPort();
            ucshoaroown1.closeotherserialPort();
        }

        /// <summary>
        /// Assigned to ucsharoru1; closes every port except that control's own.
        /// </summary>
        void InitUShaoru()
        {
            closeotherserialPort(serialPort, buttonOpen);
            closeotherserialPort(serialPort_lan, buttonOpen_lan);
            closeotherserialPort(serialPort_wifi, buttonOpen_setwifi);
            closeotherserialPort(serialPort_tiaoshi, button_zs_openseriesport);
            loraParamSet1.closeotherserialPort();
            customSeries1.closeotherserialPort();
            uc2G4GConfig1.closeotherserialPort();
            customMQTTSet1.closeotherserialPort();
            ucother1.closeotherserialPort();
            frmFileSend?.closeotherserialPort();
            ucshoaroown1.closeotherserialPort();
        }

        /// <summary>
        /// Assigned to loraParamSet1; closes every port except that control's own.
        /// </summary>
        void InitCustomlora()
        {

            ucsharoru1.closeotherserialPort();
            closeotherserialPort(serialPort, buttonOpen);
            closeotherserialPort(serialPort_lan, buttonOpen_lan);
            closeotherserialPort(serialPort_wifi, buttonOpen_setwifi);
            closeotherserialPort(serialPort_tiaoshi, button_zs_openseriesport);
            customSeries1.closeotherserialPort();
            uc2G4GConfig1.closeotherserialPort();
            customMQTTSet1.closeotherserialPort();
            ucother1.closeotherserialPort();
            frmFileSend?.closeotherserialPort();
            ucshoaroown1.closeotherserialPort();
        }
        /// <summary>
        /// Assigned to ucother1; closes every port except that control's own.
        /// </summary>
        void InitUOther()
        {

            closeotherserialPort(serialPort, buttonOpen);
            closeotherserialPort(serialPort_lan, buttonOpen_lan);
            closeotherserialPort(serialPort_wifi, buttonOpen_setwifi);
            closeotherserialPort(serialPort_tiaoshi, button_zs_openseriesport);
            loraParamSet1.closeotherserialPort();
            customSeries1.closeotherserialPort();
            ucsharoru1.closeotherserialPort();
            customMQTTSet1.closeotherserialPort();
            uc2G4GConfig1.closeotherserialPort();
            frmFileSend?.closeotherserialPort();
            ucshoaroown1.closeotherserialPort();
        }

        /// <summary>
        /// Assigned to ucshoaroown1; closes every port except that control's own.
        /// </summary>
        void Initucshoaroown()
        {

            closeotherserialPort(serialPort, buttonOpen);
            closeotherserialPort(serialPort_lan, buttonOpen_lan);
            closeotherserialPort(serialPort_wifi, buttonOpen_setwifi);
            closeotherserialPort(serialPort_tiaoshi, button_zs_openseriesport);
            loraParamSet1.closeotherserialPort();
            customSeries1.closeotherserialPort();
            ucsharoru1.closeotherserialPort();
            customMQTTSet1.closeotherserialPort();
            uc2G4GConfig1.closeotherserialPort();
            frmFileSend?.closeotherserialPort();
            ucother1.closeotherserialPort();

        }

        #region 窗体关闭时自动保存记录
        private void form_closing(object sender, FormClosingEventArgs e)
        {
        }
        #endregion

        #region .UI显示HEADER数据信息

        /// <summary>
        /// Fills fixed lists, picks the language, attaches the four serial receive handlers, sets
        /// default selections, and hooks the three get-command buttons to their send methods.
        /// </summary>
        void InitUI()
        {
            //压入ADD值
            List<string> temp = new List<string>();
            // The blank first entry shifts the indexes: index 0 means no value and index n+1 holds
            // n, e.g. index 6 is "5", which gives 257 items in all.
            temp.Add("");
            for (int i = 0; i <= 255; i++) temp.Add(i.ToString());
            comboAdd1.Items.AddRange(temp.ToArray());
            comboAdd2.Items.AddRange(temp.ToArray());
            comboAdd3.Items.AddRange(temp.ToArray());
            comboAdd1.SelectedIndex = 0;
            comboAdd2.SelectedIndex = 0;
            comboAdd3.SelectedIndex = 0;
            //是不是英文显示
            isLanguageEN = ConfigurationManager.AppSettings["isLanguageEN"];
            if (isLanguageEN == "true")
            {
                language.SetEN();
                radioButton1.Checked = false;
                radioButton2.Checked = true;
            }
            else
            {
                radioButton1.Checked = true;
                radioButton2.Checked = false;
                language.SetCN();
            }
            // Must follow SetEN or SetCN, because it only copies whichever string set is active.
            ChangeLanguageUI();

            // Adding a handler twice would make it run twice for each event, so this subscription
            // belongs only in one-time setup like this.
            serialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
            serialPort_lan.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived_lan);
            serialPort_wifi.DataReceived += new SerialDataReceivedEventHandler(serialPortwifi_DataReceived);
            serialPort_tiaoshi.DataReceived += new SerialDataReceivedEventHandler(serialPortwifi_tiaoshi_DataReceived);

            comboBox_zs_chuankouhao.SelectedIndex = 0;
            comboBox_zs_botelv.SelectedIndex = 0;
            comboBox_zs_jiaoyanwei.SelectedIndex = 0;
            comboBox_zs_databit.SelectedIndex = 0;
            comboBox_zs_stopbit.SelectedIndex = 0;

            comboBoxCom_lan.SelectedIndex = 0;
            comboBoxBaudRate_lan.SelectedIndex = 0;
            comboBoxParity_lan.SelectedIndex = 0;
            comboBoxStopBits_lan.SelectedIndex = 0;
            comboBoxDataBits_lan.SelectedIndex = 0;
            comboBoxHeartUse_lan.SelectedIndex = 0;
            comboWorkModel_lan.SelectedIndex = 0;
            comboBaudRase_lan.SelectedIndex = 0;

            comboBox_landhcpuse.SelectedIndex = 1;



            comboBoxWifiStationDHCPUse.SelectedIndex = 1;
            comboBoxWifiAPNumber.SelectedIndex = 5;
            comboBoxWifiAPHeidap.SelectedIndex = 0;
            comboBoxWifiDesType.SelectedIndex = 3;
            comboBoxWIFILoginPackUse.SelectedIndex = 0;
            // Each get-command control is handed the method it calls to send its query.
            getCurrentCommandGSM.SendCommand = SendGSMGetCommand;
            getCurrentCommandLAN.SendCommand = SendLANGetCommand;
            getCurrentCommandWIFI.SendCommand = SendWIFIGetCommand;
        }

        /// <summary>
        /// Copies the active language strings onto captions, reusing one string for matching
        /// controls on several pages, e.g. language.buttonOpen for the GSM, LAN, WiFi and assistant
        /// open buttons.
        /// </summary>
        void ChangeLanguageUI()
        {
            this.Text = language.mainForm;
            gbGSMParam.Text = language.gbGSMParam;
            tabPage1.Text = language.tabpage1;
            tabPage2.Text = language.tabpage2;
            tabPage3.Text = language.tabpage3;
            label38.Text = language.label38;
            label34.Text = language.label34;
            labServer1Port.Text = language.labServer1Port;

            label35.Text = language.label35;
            labSendHeartPckIntervalTime.Text = language.labSendHeartPckIntervalTime;

            label36.Text = language.label36;
            label45.Text = language.label45;
            label47.Text = language.label47;

            labStartGPRSSendIntervalTime.Text = language.labStartGPRSSendIntervalTime;

            label59.Text = language.label59;
            labStartGPRSSendDattaLength.Text = language.labStartGPRSSendDattaLength;
            label60.Text = language.label60;
            labWorkingModel.Text = language.labWorkingModel;

            labBaudRase.Text = language.labBaudRase;
            label61.Text = language.label61;
            labAPNName.Text = language.labAPNName;

            label62.Text = language.label62;
            labAPNUserName.Text = language.labAPNUserName;

            label63.Text = language.label63;
            labAPNPassword.Text = language.labAPNPassword;

            label64.Text = language.label64;
            labDeviceBB.Text = language.labDeviceBB;
            labDeviceBBPwd.Text = language.labDeviceBBPwd;
            labTuiBBActid.Text = language.labTuiBBActid;

            label67.Text = language.label67;
            btnSetCmd.Text = language.btnSetCmdStart;
            btnSetCmd_lan.Text = language.btnSetCmdStart;


            groupBoxBasicMessage.Text = language.groupBoxBasicMessage;
            label1Com.Text = language.label1Com;
            label1BaudRate.Text = language.label1BaudRate;
            labelParity.Text = language.labelParity;
            labelStopBits.Text = language.labelStopBits;
            labelDataBits.Text = language.labelDataBits;
            buttonOpen.Text = language.buttonOpen;
            buttonOpen_lan.Text = language.buttonOpen;
            button_zs_openseriesport.Text = language.buttonOpen;
            gbMessAcceptArea.Text = language.gbMessAcceptArea;
            btnClearAcceptData.Text = language.btnClearAcceptData;
            labelProduct.Text = language.labelProduct;
            labelFunction.Text = language.labelFunction;
            labelCompany.Text = language.labelCompany;
            labelWeb.Text = language.labelWeb;
            labelBusiness.Text = language.labelBusiness;
            label37.Text = language.label37;
            radioButton1.Text = language.radioButton1;
            radioButton2.Text = language.radioButton2;

            groupBoxBasicMessage_wifi.Text = language.groupBoxBasicMessage;
            label72.Text = language.label1Com;
            label71.Text = language.label1BaudRate;
            label68.Text = language.labelParity;
            label69.Text = language.labelStopBits;
            label70.Text = language.labelDataBits;
            buttonOpen_setwifi.Text = language.buttonOpen;

            gbMessAcceptArea_wifi.Text = language.gbMessAcceptArea_wifi;
            btnClearAcceptData_wifi.Text = language.btnClearAcceptData;

            btnSubmit_wifi.Text = language.btnSetCmdStart;

            groupBox_setwifi.Text = language.groupBox_setwifi;
            // The address and port captions depend on the WiFi socket mode index, so this branch
            // has to run again when that index changes.
            if (comboBox_SocketWorkModel_wifi_SelectedIndex == 0)
            {
                labTargetAddressText_wifi.Text = language.labTargetAddressText_wifi;
                labTargetPortText_wifi.Text = language.labTargetPortText_wifi;
            }
            else if (comboBox_SocketWorkModel_wifi_SelectedIndex == 1)
            {
                labTargetAddressText_wifi.Text = language.lablocalAddressText_wifi;
                labTargetPortText_wifi.Text = language.lablocaltPortText_wifi;
            }
            labWorkModel_wifi.Text = language.labWorkModel_wifi;
            labWifiWorkModelText_wifi.Text = language.labWifiWorkModelText_wifi;
            labSocketWorkModelText_wifi.Text = language.labSocketWorkModelText_wifi;
            labHeartPackageTime_wifi.Text = language.labHeartPackageTime_wifi;
            labHeartpackageOnOff_wifi.Text = language.labHeartpackageOnOff_wifi;
            labHeartpackageContext_wifi.Text = language.labHeartpackageContext_wifi;
            labSereialBaseRate_wifi.Text = language.labSereialBaseRate_wifi;
            labSeriesSendDataIntervalTime_wifi.Text = language.labSeriesSendDataIntervalTime_wifi;
            labSeriesSendDataLength_wifi.Text = language.labSeriesSendDataLength_wifi;
            labBasicsAccountBB_wifi.Text = language.labBasicsAccountBB_wifi;
            labBasicsAccountBBPassword_wifi.Text = language.labBasicsAccountBBPassword_wifi;
            labTargetAccountBB_wifi.Text = language.labTargetAccountBB_wifi;
            labStationSSIDPassword_wifi.Text = language.labStationSSIDPassword_wifi;
            labSoftAPSSIDPassword_wifi.Text = language.labSoftAPSSIDPassword_wifi;
        }

        #endregion

    }
}

/*
 * Turns form fields into numbered module setup commands for three serial links (GSM/GPRS, LAN and
 * Wi-Fi), queues them on the shared CustomSeries.CommandFormat singleton, and handles the module's
 * replies on the Wi-Fi port. Each Init...Command method first calls Init on the singleton with a
 * line terminator ("\r" or empty), the target port and a log box. It then queues commands by
 * numeric ID. btnSetCmd_Click builds and starts the GSM queue. serialPortwifi_DataReceived matches
 * Wi-Fi replies and, once the queue reports it is finished, closes the run, reopens the port with
 * the new framing and can send query commands. Persistent choices are written to the exe's
 * appSettings through ChangeConfiguration.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Configuration;

namespace BriteVan
{
    public partial class mainForm : Form

    {
  
       
        /// <summary>
        /// Builds the GSM command queue on the singleton. Init must run before any AddCommand so
        /// the queue targets serialPort and logs to rtbDataAccept. The caller passes the inverse of
        /// checkBoxGSMHuanhang, so a ticked box gives an empty terminator and an unticked one gives
        /// "\r". Text fields are queued trimmed even when empty. Combo-based items are queued only
        /// when something is selected.
        /// </summary>
        private void InitGSMCommand(bool isAddHuanhang)
        {
            if (isAddHuanhang)
            {
                CustomSeries.CommandFormat.Instance.Init("\r", this.serialPort, this.rtbDataAccept);
            }
            else
            {
                CustomSeries.CommandFormat.Instance.Init("", this.serialPort, this.rtbDataAccept);
            }

            // Commands are added in the order written below, so IDs do not appear in ascending
            // order in the queue.
            CustomSeries.CommandFormat.Instance.AddCommand(50, tbSendHeartPackIntervalTime.Text.Trim());   //发送心跳包间隔时间 
            // A selected-index field below zero means nothing is chosen, and then command 51 is
            // left out entirely rather than sent with -1.
            if (comboBoxHeartUse_SelectedIndex >= 0)
            {
                CustomSeries.CommandFormat.Instance.AddCommand(51, comboBoxHeartUse_SelectedIndex.ToString()); //是否启用发送心跳包功能
            }
            // The heart pack text was already normalised to a hex string by btnSetCmd_Click. The
            // checkbox state is passed along with it.
            CustomSeries.CommandFormat.Instance.AddCommandHex(52, this.GSMHeartPackContext, cbGSMHeartPackContext.Checked);    //心跳包数据
            CustomSeries.CommandFormat.Instance.AddCommand(56, tbStartGPRSSendIntervalTime.Text.Trim());   //启动GPRS发送间隔时间
            CustomSeries.CommandFormat.Instance.AddCommand(57, tbStartGPRSSendDataLength.Text.Trim());     //启动GPRS发送数据长度
            CustomSeries.CommandFormat.Instance.AddCommand(21, tbAPNName.Text.Trim());                     //GprsAPN接入点
            // Only commands 22 and 23 pass the extra true argument to AddCommand in this method.
            CustomSeries.CommandFormat.Instance.AddCommand(22, tbAPNUserName.Text.Trim(), true);           //GprsAPN接入用户
            CustomSeries.CommandFormat.Instance.AddCommand(23, tbPassword.Text.Trim(), true);              //GprsAPN接入密码
            CustomSeries.CommandFormat.Instance.AddCommand(15, tbDeviceBBActId.Text.Trim());               //本模块的BB账号
            CustomSeries.CommandFormat.Instance.AddCommand(16, tbDeviceBBPwd.Text.Trim());                  //本模块的BB账号的密码
            CustomSeries.CommandFormat.Instance.AddCommand(17, ttbTuiBBAciId.Text.Trim());                  //推BB账号
            // Item 0 of this combo is never sent, and the other items are shifted down by one. For
            // example, selecting item 3 queues command 58 with value "2".
            if (comboBox_ckset_SelectedIndex > 0)             //串口参数
            {
                CustomSeries.CommandFormat.Instance.AddCommand(58, (comboBox_ckset_SelectedIndex - 1).ToString()); //串口参数设置
            }
            if (comboBoxGSMLoginUse_SelectedIndex >= 0)
            {
                CustomSeries.CommandFormat.Instance.AddCommand(53, comboBoxGSMLoginUse_SelectedIndex.ToString()); //GSM登录包功能启用
            }
            CustomSeries.CommandFormat.Instance.AddCommandHex(54, this.GSMLoginPackContext, cbGSMLoginPckCoentext.Checked);//  Gprs：GSM登录包 
            CustomSeries.CommandFormat.Instance.AddCommand(1, tbServer1HostName.Text.Trim());                       //网口配置：连接1目标域名地址
            CustomSeries.CommandFormat.Instance.AddCommand(2, tbServer1Port.Text.Trim());                            //网口配置：连接1目标端口
            if (comboWorkModel_SelectedIndex >= 0)
            {
                CustomSeries.CommandFormat.Instance.AddCommand(10, comboWorkModel_SelectedIndex.ToString());          //网口配置：参数：工作模式
            }
            // The baud rate goes out as the combo's visible text rather than its index. It is
            // skipped when the text is empty.
            if (!string.IsNullOrEmpty(comboBaudRase.Text))
            {
                CustomSeries.CommandFormat.Instance.AddCommand(55, comboBaudRase.Text.Trim());  //波特率
            }
            // Three free-form slots follow. The combo text is parsed as the command ID with
            // int.Parse, so non-numeric text throws FormatException and the remaining slots are
            // not queued. The paired value textbox is sent without trimming.
            string cmd1 = comboAdd1.Text;
            if (!string.IsNullOrEmpty(cmd1))
            {
                CustomSeries.CommandFormat.Instance.AddCommand(int.Parse(cmd1), tbAddValue1.Text);
            }
            string cmd2 = comboAdd2.Text;
            if (!string.IsNullOrEmpty(cmd2))
            {
                CustomSeries.CommandFormat.Instance.AddCommand(int.Parse(cmd2), tbAddValue2.Text);
            }
            string cmd3 = comboAdd3.Text;
            if (!string.IsNullOrEmpty(cmd3))
            {
                CustomSeries.CommandFormat.Instance.AddCommand(int.Parse(cmd3), tbAddValue3.Text);
            }
        }

        /// <summary>
        /// Builds the LAN command queue, bound to serialPort_lan and rtbDataAccept_lan. The
        /// terminator rule is the same as the GSM version. Unlike InitGSMCommand, every item is
        /// queued unconditionally, with no selection checks. Serial parameter 58 is also sent as
        /// the raw index, without the minus-one shift.
        /// </summary>
        private void InitCommandLan(bool isAddHuanhang)
        {
            if (isAddHuanhang)
            {
                CustomSeries.CommandFormat.Instance.Init("\r", this.serialPort_lan, this.rtbDataAccept_lan);
            }
            else
            {
                CustomSeries.CommandFormat.Instance.Init("", this.serialPort_lan, this.rtbDataAccept_lan);
            }

            CustomSeries.CommandFormat.Instance.AddCommand(50, tbSendHeartPackIntervalTime_lan.Text.Trim());   //发送心跳包间隔时间 
            CustomSeries.CommandFormat.Instance.AddCommand(51, comboBoxHeartUse_lan_SelectedIndex.ToString()); //是否启用发送心跳包功能
            CustomSeries.CommandFormat.Instance.AddCommandHex(52, this.LanHeartContext, checkBoxLANHeartCH.Checked);    //心跳包数据
            CustomSeries.CommandFormat.Instance.AddCommand(56, tbStartGPRSSendIntervalTime_lan.Text.Trim());   //发送间隔时间
            CustomSeries.CommandFormat.Instance.AddCommand(57, tbStartGPRSSendDataLength_lan.Text.Trim());     //发送数据长度
            CustomSeries.CommandFormat.Instance.AddCommand(15, tbDeviceBBActId_lan.Text.Trim());               //本模块的BB账号
            CustomSeries.CommandFormat.Instance.AddCommand(16, tbDeviceBBPwd_lan.Text.Trim());                  //本模块的BB账号的密码
            CustomSeries.CommandFormat.Instance.AddCommand(17, ttbTuiBBAciId_lan.Text.Trim());                  //推BB账号
            CustomSeries.CommandFormat.Instance.AddCommand(25, comboBox_landhcpuse_SelectedIndex.ToString()); //Lan:IP分配方式：是否启用DHCP
            CustomSeries.CommandFormat.Instance.AddCommand(26, this.tbLanStaticIP.Text.Trim());//Lan:静态IP地址
            CustomSeries.CommandFormat.Instance.AddCommand(27, this.tbLanStaticYanma.Text.Trim());//Lan:Lan静态IP地址子网掩码 
            CustomSeries.CommandFormat.Instance.AddCommand(28, this.tbLanStaticWangguan.Text.Trim());//Lan:Lan静态IP地址网关 
            CustomSeries.CommandFormat.Instance.AddCommand(29, this.tbLanDNSServer.Text.Trim());//Lan：自动获取IP时DNS服务器IP 
            CustomSeries.CommandFormat.Instance.AddCommand(58, comboBox_lanckset_SelectedIndex.ToString()); //串口参数设置
            CustomSeries.CommandFormat.Instance.AddCommand(53, comboBoxLANLoginUse_SelectedIndex.ToString()); //Lan：Lan登录包功能启用
            CustomSeries.CommandFormat.Instance.AddCommandHex(54, this.LanLoginPckContext, checkBoxLanLoginpck.Checked);//  Lan：Lan登录包 
            // IDs 1 and 2 carry the LAN host name and port, using the same IDs as the GSM and
            // Wi-Fi queues.
            CustomSeries.CommandFormat.Instance.AddCommand(1, tbServer1HostName_lan.Text.Trim());
            CustomSeries.CommandFormat.Instance.AddCommand(2, tbServer1Port_lan.Text.Trim());
            CustomSeries.CommandFormat.Instance.AddCommand(10, comboWorkModel_lan_SelectedIndex.ToString());//工作模式
            CustomSeries.CommandFormat.Instance.AddCommand(55, comboBaudRase_lan.Text.Trim());//波特率
        }
        /// <summary>
        /// Converts text to a hex string. It encodes with Encoding.Default and writes each byte as
        /// two uppercase hex digits. For example, "AB" gives bytes 0x41 0x42 and returns "4142". An
        /// empty string returns "". The result depends on the platform's default encoding for
        /// non-ASCII characters.
        /// </summary>
        private string byteToHexStr(string text)
        {
            byte[] bytes = Encoding.Default.GetBytes(text);
            string returnStr = "";
            if (bytes != null)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    returnStr += bytes[i].ToString("X2");
                }
            }
            return returnStr;
        }
        /// <summary>
        /// Start/stop toggle for the GSM setup run, chosen by comparing the button text with
        /// language.btnSetCmdStart. The start path does the following in order: normalises the
        /// heart and login packs to hex, optionally registers an account, builds the queue, saves
        /// settings, locks the panel and calls Start. The stop path restores the button and panel
        /// and calls Close on the singleton.
        /// </summary>
        private void btnSetCmd_Click(object sender, EventArgs e)
        {
            if (btnSetCmd.Text.Trim().Equals(language.btnSetCmdStart))//开始设置GSM串口命令
            {
                // If the hex checkbox is unticked, the plain text is converted to hex. For
                // example, "hi" becomes "6869". If it is ticked, the text must already pass
                // isCheckChar. A failure returns before anything is queued or saved.
                GSMHeartPackContext = this.tbHeartContext.Text.Trim();

                if (!cbGSMHeartPackContext.Checked)
                {
                    GSMHeartPackContext = byteToHexStr(GSMHeartPackContext);
                }
                else
                {
                    if (!isCheckChar(GSMHeartPackContext))
                    {
                        MessageBox.Show("Hex数据格式不对。");
                        return;
                    }
                }
                // The login pack follows the same hex rule as the heart pack. A bad login pack
                // still aborts after GSMHeartPackContext has already been overwritten.
                GSMLoginPackContext = this.tbGSMLoginPckContext.Text.Trim();
                if (!cbGSMLoginPckCoentext.Checked)
                {
                    GSMLoginPackContext = byteToHexStr(GSMLoginPackContext);
                }
                else
                {
                    if (!isCheckChar(GSMLoginPackContext))
                    {
                        MessageBox.Show("Hex数据格式不对。");
                        return;
                    }
                }
                // The auto-account path must run before InitGSMCommand, because command 15 reads
                // tbDeviceBBActId, which is filled here from result.NUI. A blank password box is
                // first filled with a fixed default. A null result or a non-zero REA shows an
                // error and aborts the whole start.
                if (ischeckBoxAutogenerateGSMBB)
                {
                    string deviceBBPwd = tbDeviceBBPwd.Text.Trim();
                    if (string.IsNullOrEmpty(deviceBBPwd)) tbDeviceBBPwd.Text = "12345678";
                    CustomSeries.RegisterResult result = CustomSeries.VifyUserName.GetRegister("paraburn", tbDeviceBBPwd.Text);
                    if (result == null || result.REA != 0)
                    {
                        MessageBox.Show("自动申请BB号失败");
                        return;
                    }
                    tbDeviceBBActId.Text = result.NUI;
                }

                // The inversion means a ticked checkBoxGSMHuanhang produces commands with no "\r"
                // terminator.
                InitGSMCommand(!checkBoxGSMHuanhang.Checked);

                //保存设置的参数值
                ChangeConfiguration("tbServer1HostName", this.tbServer1HostName.Text.Trim());
                // Each ChangeConfiguration call reopens and rewrites the exe config file, so the
                // sixteen calls here mean sixteen separate saves.
                ChangeConfiguration("tbServer1Port", this.tbServer1Port.Text.Trim());
                ChangeConfiguration("comboWorkModel", this.comboWorkModel_SelectedIndex.ToString());
                ChangeConfiguration("tbSendHeartPackIntervalTime", this.tbSendHeartPackIntervalTime.Text);
                ChangeConfiguration("comboBoxHeartUse", this.comboBoxHeartUse_SelectedIndex.ToString());
                ChangeConfiguration("tbHeartContext", this.tbHeartContext.Text);
                ChangeConfiguration("tbStartGPRSSendIntervalTime", this.tbStartGPRSSendIntervalTime.Text);
                ChangeConfiguration("tbStartGPRSSendDataLength", this.tbStartGPRSSendDataLength.Text);
                ChangeConfiguration("tbAPNName", this.tbAPNName.Text);
                ChangeConfiguration("tbAPNUserName", this.tbAPNUserName.Text);
                ChangeConfiguration("tbPassword", this.tbPassword.Text);
                // The baud rate is persisted by index here, while command 55 was queued from the
                // combo's text.
                ChangeConfiguration("comboBaudRase", this.comboBaudRase_SelectedIndex.ToString());
                ChangeConfiguration("tbDeviceBBActId", this.tbDeviceBBActId.Text);
                ChangeConfiguration("tbDeviceBBPwd", this.tbDeviceBBPwd.Text);
                ChangeConfiguration("ttbTuiBBAciId", this.ttbTuiBBAciId.Text);
                ChangeConfiguration("comboBox_ckset", comboBox_ckset_SelectedIndex.ToString());//串口参数 
                // Keeps the trimmed baud text in a form field separately from the saved index.
                comboBoxBaudRateTextCmd = this.comboBaudRase.Text.Trim();

                // After this the button shows the stop text, so the next click takes the stop
                // branch. The parameter panel stays disabled until the stop branch or another code
                // path re-enables it.
                SetButtonText(this.btnSetCmd, language.btnSetCmdStop);
                gbGSMParam.Enabled = false;

                CustomSeries.CommandFormat.Instance.Start();
            }
            else//Stop设置串口参数命令
            {
                // cbGroupBoxEnable is used here so the re-enable also works if this path is ever
                // reached off the UI thread.
                SetButtonText(this.btnSetCmd, language.btnSetCmdStart);
                cbGroupBoxEnable(this.gbGSMParam, true);
                CustomSeries.CommandFormat.Instance.Close();
            }
        }

        /// <summary>
        /// Writes one appSettings key to the exe's configuration file and saves immediately. The
        /// existing key is removed before Add, because KeyValueConfigurationCollection.Add on an
        /// existing key appends to its value instead of replacing it. Removing a key that is not
        /// present is harmless, so first-time keys work too.
        /// </summary>
        private void ChangeConfiguration(string name, string value)
        {
            Configuration wConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            AppSettingsSection appSection = (AppSettingsSection)wConfig.GetSection("appSettings");
            appSection.Settings.Remove(name);
            appSection.Settings.Add(name, value);
            wConfig.Save();
        }

        /// <summary>
        /// Clears the GSM receive log.
        /// </summary>
        private void btnClearAcceptData_Click(object sender, EventArgs e)
        {
            ClearRichTextBoxMess(this.rtbDataAccept, "");
        }


        /// <summary>
        /// These handlers mirror the serial selection indices into form fields as strings. The
        /// Wi-Fi handlers below store them as ints.
        /// </summary>
        private void comboBoxCom_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.comboBoxCom_SelectedIndex = this.comboBoxCom.SelectedIndex.ToString();
        }

        private void comboBoxBaudRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.comboBoxBaudRate_SelectedIndex = this.comboBoxBaudRate.SelectedIndex.ToString();
        }

        private void comboBoxParity_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.comboBoxParity_SelectedIndex = this.comboBoxParity.SelectedIndex.ToString();
        }

        private void comboBoxStopBits_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.comboBoxStopBits_SelectedIndex = this.comboBoxStopBits.SelectedIndex.ToString();
        }

        private void comboBoxDataBits_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.comboBoxDataBits_Selected = this.comboBoxDataBits.SelectedIndex.ToString();
        }

        /// <summary>
        /// Switches the UI language based on radioButton2. The two data-bound combos are rebound to
        /// the language's lists before ChangeLanguageUI relabels the rest. The choice is persisted
        /// as the string "true" or "false" under isLanguageEN.
        /// </summary>
        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton2.Checked)
            {
                language.SetEN();
                isLanguageEN = "true";
            }
            else
            {
                language.SetCN();
                isLanguageEN = "false";
            }
            comboWorkModel.DataSource = language.comboWorkModelDataSource;
            comboBoxHeartUse.DataSource = language.comboBoxHeartUseDataSource;
            ChangeLanguageUI();
            ChangeConfiguration("isLanguageEN", this.isLanguageEN);
        }

        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Opens or closes the Wi-Fi serial port. Before either action, it asks every other port
        /// owner on the form and in the user controls to close its port. frmFileSend is included
        /// only when it exists.
        /// </summary>
        private void buttonOpen_setwifi_Click(object sender, EventArgs e)
        {
            closeotherserialPort(this.serialPort, buttonOpen);
            closeotherserialPort(this.serialPort_lan, buttonOpen_lan);
            closeotherserialPort(this.serialPort_tiaoshi, button_zs_openseriesport);
            customSeries1.closeotherserialPort();
            uc2G4GConfig1.closeotherserialPort();
            loraParamSet1.closeotherserialPort();
            ucsharoru1.closeotherserialPort();
            ucother1.closeotherserialPort();
            customMQTTSet1.closeotherserialPort();
            if (frmFileSend != null)
            {
                frmFileSend.closeotherserialPort();
            }
            ucshoaroown1.closeotherserialPort();
            // The button text decides the direction: the open-label text means open, and anything
            // else means close.
            if (this.buttonOpen_setwifi.Text.Trim().Equals(language.buttonOpen))
            {
                //如果端口没选择，弹出提示框
                if (comboBoxCom_setwifi.Text == "" ||
                    comboBoxBaudRate_setwifi.Text == "" ||
                    comboBoxDataBits_setwifi.Text == "" ||
                    comboBoxStopBits_setwifi.Text == "" ||
                    comboBoxParity_setwifi.Text == "")
                {
                    MessageBox.Show(language.seriesconfiginfo);
                }
                else if (comboBoxParity_setwifi.Text != "")
                {
                    // These values are copied into shared fields. comboBoxComText is reused later
                    // by restartopenseries to reopen the same port name.
                    comboBoxComText = comboBoxCom_setwifi.Text;
                    comboBoxDataBitsText = comboBoxDataBits_setwifi.Text;
                    comboBoxStopBitsText = comboBoxStopBits_setwifi.Text;
                    comboBoxParityText = comboBoxParity_setwifi.Text;
                    // Func_ConnectCom takes the baud rate and framing as text. Its boolean result
                    // is stored in flagComConnected, which decides whether the indices are saved.
                    flagComConnected = this.Func_ConnectCom(this.serialPort_wifi, this.comboBoxComText, this.comboBoxBaudRate_setwifi.Text, this.comboBoxDataBitsText, this.comboBoxStopBitsText, this.comboBoxParityText);
                    if (this.flagComConnected)
                    {
                        // Indices are persisted only after a successful open, so a failed attempt
                        // leaves the stored defaults unchanged.
                        ChangeConfiguration("comboBoxCom_setwifi", this.comboBoxCom_setwifi_SelectedIndex.ToString());
                        ChangeConfiguration("comboBoxBaudRate_setwifi", this.comboBoxBaudRate_setwifi_SelectedIndex.ToString());
                        ChangeConfiguration("comboBoxDataBits_setwifi", this.comboBoxDataBits_setwifi_SelectedIndex.ToString());
                        ChangeConfiguration("comboBoxStopBits_setwifi", this.comboBoxStopBits_setwifi_SelectedIndex.ToString());
                        ChangeConfiguration("comboBoxParity_setwifi", this.comboBoxParity_setwifi_SelectedIndex.ToString());
                        this.buttonOpen_setwifi.Text = language.buttonClose;
                    }
                    else
                    {
                        MessageBox.Show(language.serialportstatusfail);
                    }

                }
            }
            else
            {
                // Whatever Func_CloseCom returns, the connected flag is cleared and the button
                // goes back to its open label.
                if (Func_CloseCom(this.serialPort_wifi))
                {
                    this.flagComConnected = false;
                }
                else
                {
                    this.flagComConnected = false;
                }
                SetButtonText(this.buttonOpen_setwifi, language.buttonOpen);
            }
        }
        /// <summary>
        /// These int index fields back the ChangeConfiguration calls made after a successful open.
        /// </summary>
        private void comboBoxCom_setwifi_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.comboBoxCom_setwifi_SelectedIndex = this.comboBoxCom_setwifi.SelectedIndex;
        }
        private void comboBoxBaudRate_setwifi_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.comboBoxBaudRate_setwifi_SelectedIndex = this.comboBoxBaudRate_setwifi.SelectedIndex;
        }

        private void comboBoxParity_setwifi_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.comboBoxParity_setwifi_SelectedIndex = this.comboBoxParity_setwifi.SelectedIndex;
        }

        private void comboBoxStopBits_setwifi_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.comboBoxStopBits_setwifi_SelectedIndex = this.comboBoxStopBits_setwifi.SelectedIndex;
        }

        private void comboBoxDataBits_setwifi_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.comboBoxDataBits_setwifi_SelectedIndex = this.comboBoxDataBits_setwifi.SelectedIndex;
        }

        private void btnClearAcceptData_wifi_Click(object sender, EventArgs e)
        {
            ClearRichTextBoxMess(this.rtbDataAccept_setwifi, "");
        }

        private void comboBox_WorkModel_wifi_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.comboBox_WorkModel_wifi_Selected = this.comboBox_WorkModel_wifi.SelectedIndex;
        }


        private void comboBox_wifiWorkmodel_wifi_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.comboBox_wifiWorkmodel_wifi_SelectedIndex = comboBox_wifiWorkmodel_wifi.SelectedIndex;
        }

        /// <summary>
        /// Socket work mode 0 labels the two fields as target address and port and enables the
        /// address box. Mode 1 relabels them as local address and port and disables the address
        /// box. Any other index leaves the labels as they are.
        /// </summary>
        private void comboBox_SocketWorkModel_wifi_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.comboBox_SocketWorkModel_wifi_SelectedIndex = comboBox_SocketWorkModel_wifi.SelectedIndex;
            if (comboBox_SocketWorkModel_wifi_SelectedIndex == 0)
            {
                labTargetAddressText_wifi.Text = language.labTargetAddressText_wifi;
                labTargetPortText_wifi.Text = language.labTargetPortText_wifi;
                tbTargetAddress_wifi.Enabled = true;
            }
            else if (comboBox_SocketWorkModel_wifi_SelectedIndex == 1)
            {
                labTargetAddressText_wifi.Text = language.lablocalAddressText_wifi;
                labTargetPortText_wifi.Text = language.lablocaltPortText_wifi;
                tbTargetAddress_wifi.Enabled = false;
            }
        }

        private void comboBox_heartpackageonoff_wifi_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.comboBox_heartpackageonoff_wifi_SelectedIndex = comboBox_heartpackageonoff_wifi.SelectedIndex;
        }

        private void comboBox_seriesbaserate_wifi_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.comboBox_seriesbaserate_wifi_SelectedIndex = comboBox_seriesbaserate_wifi.SelectedIndex;
        }
        /// <summary>
        /// Builds the Wi-Fi command queue, bound to serialPort_wifi and rtbDataAccept_setwifi, with
        /// the same terminator rule as the other builders. All items are queued unconditionally.
        /// The index sent as command 58 is the same one that restartopenseries later maps to parity
        /// and stop bits, so the port is reopened with the framing just sent to the module.
        /// </summary>
        private void InitWifiCommand(bool isAddHuanhang)
        {
            if (isAddHuanhang)
            {
                CustomSeries.CommandFormat.Instance.Init("\r", this.serialPort_wifi, this.rtbDataAccept_setwifi);
            }
            else
            {
                CustomSeries.CommandFormat.Instance.Init("", this.serialPort_wifi, this.rtbDataAccept_setwifi);
            }

            CustomSeries.CommandFormat.Instance.AddCommand(50, this.textBox_heartpackagetime_wifi.Text.Trim());   //发送心跳包间隔时间 
            CustomSeries.CommandFormat.Instance.AddCommand(51, this.comboBox_heartpackageonoff_wifi_SelectedIndex.ToString()); //是否启用发送心跳包功能
            // Both the heart pack and the login pack (command 54) pass checkBoxWifiLoginPckHex as
            // their hex flag.
            CustomSeries.CommandFormat.Instance.AddCommandHex(52, this.WifiHeartContext, this.checkBoxWifiLoginPckHex.Checked);    //心跳包数据
            CustomSeries.CommandFormat.Instance.AddCommand(53, this.comboBoxWIFILoginPackUse_SelectedIndex.ToString()); //   wifi登录包功能启用状态
            CustomSeries.CommandFormat.Instance.AddCommandHex(54, this.WifiLoginPckContext, this.checkBoxWifiLoginPckHex.Checked);//   wifi登录包内容 
            CustomSeries.CommandFormat.Instance.AddCommand(1, this.tbTargetAddress_wifi.Text.Trim());
            CustomSeries.CommandFormat.Instance.AddCommand(2, this.tbTargetPort_wifi.Text.Trim());
            // Command 10 comes from comboBox_WorkModel_wifi_Selected, which is set by
            // comboBox_WorkModel_wifi_SelectedIndexChanged.
            CustomSeries.CommandFormat.Instance.AddCommand(10, this.comboBox_WorkModel_wifi_Selected.ToString());//工作模式
            // This value is shifted up by one: the first list item (index 0) is sent as "1" and
            // the third as "3".
            CustomSeries.CommandFormat.Instance.AddCommand(12, (this.comboBox_wifiWorkmodel_wifi_SelectedIndex + 1).ToString());//Wifi工作模式下的工作模式
            CustomSeries.CommandFormat.Instance.AddCommand(11, this.comboBox_SocketWorkModel_wifi_SelectedIndex.ToString());//SOCKET      工作模式
            CustomSeries.CommandFormat.Instance.AddCommand(56, this.tbSeriesSendDataIntervalTime_wifi.Text.Trim());   //串口发送间隔时间
            CustomSeries.CommandFormat.Instance.AddCommand(57, this.tbSeriesSendDataLength_wifi.Text.Trim());     //串口发送数据长度
            CustomSeries.CommandFormat.Instance.AddCommand(15, this.tbBasicsAccountBB_wifi.Text.Trim());               //本模块的BB账号
            CustomSeries.CommandFormat.Instance.AddCommand(16, this.tbBasicsAccountBBPassword_wifi.Text.Trim());                  //本模块的BB账号的密码
            CustomSeries.CommandFormat.Instance.AddCommand(17, this.tbTargetAccountBB_wifi.Text.Trim());                  //推BB账号
            CustomSeries.CommandFormat.Instance.AddCommand(43, this.tbStationSSID_wifi.Text.Trim());                 //站点SSID
            CustomSeries.CommandFormat.Instance.AddCommand(44, this.tbStationSSIDPassword_wifi.Text.Trim());                //站点SSID密码
            CustomSeries.CommandFormat.Instance.AddCommand(38, this.tbSoftAPSSID_wifi.Text.Trim());           //软AP SSID 
            CustomSeries.CommandFormat.Instance.AddCommand(39, this.tbSoftAPSSIDPassword_wifi.Text.Trim());                  //软AP SSID 密码
            CustomSeries.CommandFormat.Instance.AddCommand(45, this.tbWifiLoginUserName.Text.Trim());       //WiFi接入管理用户名
            CustomSeries.CommandFormat.Instance.AddCommand(46, this.tbWifiUserPassowrd.Text.Trim());   //WiFi接入管理密码
            CustomSeries.CommandFormat.Instance.AddCommand(31, this.comboBoxWifiStationDHCPUse_SelectedIndex.ToString());//Wifi:IP分配方式：是否启用DHCP
            CustomSeries.CommandFormat.Instance.AddCommand(40, this.tbWifiStaionStaticIP.Text.Trim());//Station      Ip配置：静态IP地址
            CustomSeries.CommandFormat.Instance.AddCommand(41, this.tbWifiStationStaticYanma.Text.Trim());//Station      Ip配置：子网掩码 
            CustomSeries.CommandFormat.Instance.AddCommand(42, this.tbWifiStationWangguan.Text.Trim());//Station      Ip配置：网关 
            CustomSeries.CommandFormat.Instance.AddCommand(32, this.comboBoxWifiAPNumber_SelectedIndex.ToString());//WIFI工作模式为SoftAP时，SoftAp工作时最大连接客户端数量 
            CustomSeries.CommandFormat.Instance.AddCommand(33, this.comboBoxWifiAPHeidap_SelectedIndex.ToString());//SoftAp工作时是否隐藏SSID 
            CustomSeries.CommandFormat.Instance.AddCommand(34, this.comboBoxWifiDesType_SelectedIndex.ToString());//SoftAP工作时加密类型
            CustomSeries.CommandFormat.Instance.AddCommand(35, this.tbWifiAPStaticIP.Text.Trim());//SoftAP:静态IP地址
            CustomSeries.CommandFormat.Instance.AddCommand(36, this.tbWifiAPStaticyanma.Text.Trim());//SoftAP:子网掩码 
            CustomSeries.CommandFormat.Instance.AddCommand(37, this.tbWifiAPWangguan.Text.Trim());//SoftAP:网关 
            CustomSeries.CommandFormat.Instance.AddCommand(58, this.comboBox_setckwifi_SelectedIndex.ToString()); //串口参数设置
            // The baud rate is sent as the combo's text. restartopenseries reopens the port using
            // comboBox_seriesbaserate_wifi_Selected.
            CustomSeries.CommandFormat.Instance.AddCommand(55, this.comboBox_seriesbaserate_wifi.Text.Trim());//波特率
        }
        /// <summary>
        /// Polling watchdog for a Wi-Fi send. The first pass only moves eNone to eSendCommand and
        /// shortens the sleep to 200 ms. After that it checks every 200 ms. It returns quietly once
        /// isSendWifiCommandSuccess is set by the receive handler. After 6000 ms (3 * 1000 + 3000)
        /// from the start, it logs a failure and re-enables the submit button and panel. The
        /// eStatus state does nothing.
        /// </summary>
        private void run()
        {
            bool stop = true;
            this.isSendWifiCommandSuccess = false;
            int t = Environment.TickCount;
            sendstatus sstatus = sendstatus.eNone;
            int Timeout = 5000;
            this.isSendWifiCommandSuccess = false;
            while (stop)
            {
                switch (sstatus)
                {
                    case sendstatus.eNone:
                        sstatus = sendstatus.eSendCommand;
                        Timeout = 200;
                        break;
                    case sendstatus.eSendCommand:
                        // The elapsed time is the difference of two Environment.TickCount readings
                        // taken on this thread. The Timeout variable only controls the sleep
                        // between checks.
                        if (Environment.TickCount - t > 3 * 1000 + 3000)
                        {
                            AddRichTextBoxMess(this.rtbDataAccept_setwifi, "send wifi command fail\n");
                            SetButtonText(this.btnSubmit_wifi, language.btnSetCmdStart);
                            cbGroupBoxEnable(this.groupBox_setwifi, true);
                            return;
                        }
                        if (this.isSendWifiCommandSuccess)
                        {
                            return;
                        }
                        break;
                    case sendstatus.eStatus:
                        break;
                }
                Thread.Sleep(Timeout);
            }
        }
        /// <summary>
        /// Runs when serialPort_wifi raises DataReceived, which SerialPort does on a worker thread.
        /// For that reason, every UI update goes through the helper methods instead of touching
        /// controls directly. GetDataRow returns the received lines, or null when there is nothing
        /// to process. Each line is logged, passed to getCurrentCommandWIFI.Receiver, and then
        /// matched according to the singleton's current eType. An exception on one line stops
        /// processing of the remaining lines in that batch.
        /// </summary>
        private void serialPortwifi_DataReceived(object obj, SerialDataReceivedEventArgs e)
        {
            try
            {
                string[] recdatas = CustomSeries.AnalysisVirComData.Instance.GetDataRow(serialPort_wifi);
                if (recdatas == null) return;
                foreach (string data in recdatas)
                {
                    AddRichTextBoxMess(this.rtbDataAccept_setwifi, "Receive: " + data.Trim());
                    getCurrentCommandWIFI.Receiver(data);
                    switch (CustomSeries.CommandFormat.Instance.eType)
                    {
                        case CustomSeries.CommandType.eSelect:
                            // In query mode with no current command there is nothing to compare
                            // against, so the line is skipped and the loop moves to the next one.
                            if (CustomSeries.CommandFormat.Instance.CurCmdFmt == null)
                            {
                                continue;
                            }
                            // Query replies are matched case-insensitively as a substring, so a
                            // line with extra text around the expected result still counts as
                            // success.
                            if (data.ToLower().Contains(CustomSeries.CommandFormat.Instance.CurCmdFmt.ReturnResult.ToLower()))
                            {
                                CustomSeries.CommandFormat.Instance.CurCmdFmt.IsSuccess = true;
                                AddRichTextBoxMess(this.rtbDataAccept_setwifi, "查询返回结果：" + CustomSeries.CommandFormat.Instance.CurCmdFmt.ReturnResult);
                                AddRichTextBoxMess(this.rtbDataAccept_setwifi, "查询--> 返回结果--〉成功");
                            }
                            break;
                        case CustomSeries.CommandType.eSend:
                            // Set replies use a case-sensitive substring check against CurResult
                            // first, then CurError. A line containing neither is ignored apart
                            // from the log.
                            if (data.Contains(CustomSeries.CommandFormat.Instance.CurResult))
                            {
                                AddRichTextBoxMess(this.rtbDataAccept_setwifi, "命令返回结果：" + CustomSeries.CommandFormat.Instance.CurResult);
                                AddRichTextBoxMess(this.rtbDataAccept_setwifi, "设置--> 返回结果--〉成功");
                                // Only when the singleton reports the whole queue finished does
                                // this close the run, set isSendWifiCommandSuccess (which ends
                                // run's loop) and restore the UI. It then reopens the port with
                                // the framing just configured, and finally starts showmessage on a
                                // new thread so this handler does not wait for the follow-up
                                // queries.
                                if (CustomSeries.CommandFormat.Instance.IsFinished)
                                {
                                    AddRichTextBoxMess(this.rtbDataAccept_setwifi, "设置完毕");
                                    CustomSeries.CommandFormat.Instance.Close();
                                    isSendWifiCommandSuccess = true;
                                    SetButtonText(this.btnSubmit_wifi, language.btnSetCmdStart);
                                    cbGroupBoxEnable(this.groupBox_setwifi, true);                                   
                                    restartopenseries();
                                    Thread showThread = new Thread(new ThreadStart(showmessage));
                                    showThread.Start();
                                }

                            }
                            else if (data.Contains(CustomSeries.CommandFormat.Instance.CurError))
                            {
                                AddRichTextBoxMess(this.rtbDataAccept_setwifi, "命令返回结果：" + CustomSeries.CommandFormat.Instance.CurError);
                                AddRichTextBoxMess(this.rtbDataAccept_setwifi, "设置--> 返回结果--〉失败");
                            }

                            break;
                    }

                }
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Follow-up after a finished Wi-Fi run. It re-enables the submit button and panel again
        /// when auto account generation is on. When cbCheckWifiCommand_Checked is set, it sends the
        /// singleton's query commands so their replies arrive in the eSelect branch of the receive
        /// handler.
        /// </summary>
        private void showmessage()
        {
            if (ischeckBoxAutoGenerateWifiBB)
            {
                SetButtonText(this.btnSubmit_wifi, language.btnSetCmdStart);
                cbGroupBoxEnable(this.groupBox_setwifi, true);
            }
            if (cbCheckWifiCommand_Checked)
            {
                CustomSeries.CommandFormat.Instance.SendSelectCommands();
            }
        }
        /// <summary>
        /// Reopens serialPort_wifi with the framing chosen in comboBox_setckwifi. Indices map to 8
        /// data bits with: 0 = no parity and 1 stop bit, 1 = odd/1, 2 = even/1, 3 = none/2, 4 =
        /// odd/2, 5 = even/2. Any other index leaves the port closed and returns false. On success
        /// it syncs the open-panel combos and returns true. Both a failed open and an exception
        /// return false.
        /// </summary>
        private bool restartopenseries()
        {
            try
            {
                // The port is closed first so the reopen can apply the new settings. The result of
                // the close is not checked.
                Func_CloseCom(this.serialPort_wifi);
                switch (this.comboBox_setckwifi_SelectedIndex)
                {
                    case 0:
                        {
                            flagComConnected = this.Func_ConnectCom(this.serialPort_wifi, this.comboBoxComText, this.comboBox_seriesbaserate_wifi_Selected, "8", "1", "None");
                        }
                        break;
                    case 1:
                        {
                            flagComConnected = this.Func_ConnectCom(this.serialPort_wifi, this.comboBoxComText, this.comboBox_seriesbaserate_wifi_Selected, "8", "1", "Odd");

                        }
                        break;
                    case 2:
                        {
                            flagComConnected = this.Func_ConnectCom(this.serialPort_wifi, this.comboBoxComText, this.comboBox_seriesbaserate_wifi_Selected, "8", "1", "Even");

                        }
                        break;
                    case 3:
                        {
                            flagComConnected = this.Func_ConnectCom(this.serialPort_wifi, this.comboBoxComText, this.comboBox_seriesbaserate_wifi_Selected, "8", "2", "None");

                        }
                        break;
                    case 4:
                        {
                            flagComConnected = this.Func_ConnectCom(this.serialPort_wifi, this.comboBoxComText, this.comboBox_seriesbaserate_wifi_Selected, "8", "2", "Odd");

                        }
                        break;
                    case 5:
                        {
                            flagComConnected = this.Func_ConnectCom(this.serialPort_wifi, this.comboBoxComText, this.comboBox_seriesbaserate_wifi_Selected, "8", "2", "Even");

                        }
                        break;
                    default:
                        {
                            flagComConnected = false;
                        }
                        break;
                }

                if (this.flagComConnected)
                {

                    AddRichTextBoxMess(this.rtbDataAccept_setwifi, "Restart Open serial port success");
                    // The Wi-Fi baud combo's index is copied straight into the open-panel baud
                    // combo and persisted, so a later manual open uses the new rate.
                    SetIndexCombo(this.comboBoxBaudRate_setwifi, comboBox_seriesbaserate_wifi_SelectedIndex.ToString());
                    ChangeConfiguration("comboBoxBaudRate_setwifi", this.comboBox_seriesbaserate_wifi_SelectedIndex.ToString());
                    SetButtonText(this.buttonOpen_setwifi, language.buttonClose);
                    // These write list indices, not values, into the open-panel combos. For
                    // example, setting index 4 (odd parity, 2 stop bits) selects parity item "3"
                    // and stop-bit item "2". Data bits are always reset to item "0".
                    switch (this.comboBox_setckwifi_SelectedIndex)
                    {
                        case 0:
                            {
                                SetIndexCombo(this.comboBoxParity_setwifi, "0");
                                SetIndexCombo(this.comboBoxStopBits_setwifi, "0");
                                SetIndexCombo(this.comboBoxDataBits_setwifi, "0");

                            }
                            break;
                        case 1:
                            {
                                SetIndexCombo(this.comboBoxParity_setwifi, "3");
                                SetIndexCombo(this.comboBoxStopBits_setwifi, "0");
                                SetIndexCombo(this.comboBoxDataBits_setwifi, "0");

                            }
                            break;
                        case 2:
                            {
                                SetIndexCombo(this.comboBoxParity_setwifi, "1");
                                SetIndexCombo(this.comboBoxStopBits_setwifi, "0");
                                SetIndexCombo(this.comboBoxDataBits_setwifi, "0");

                            }
                            break;
                        case 3:
                            {
                                SetIndexCombo(this.comboBoxParity_setwifi, "0");
                                SetIndexCombo(this.comboBoxStopBits_setwifi, "2");
                                SetIndexCombo(this.comboBoxDataBits_setwifi, "0");

                            }
                            break;
                        case 4:
                            {
                                SetIndexCombo(this.comboBoxParity_setwifi, "3");
                                SetIndexCombo(this.comboBoxStopBits_setwifi, "2");
                                SetIndexCombo(this.comboBoxDataBits_setwifi, "0");

                            }
                            break;
                        case 5:
                            {
                                SetIndexCombo(this.comboBoxParity_setwifi, "1");
                                SetIndexCombo(this.comboBoxStopBits_setwifi, "2");
                                SetIndexCombo(this.comboBoxDataBits_setwifi, "0");

                            }
                            break;
                    }
                    return true;
                }
                else
                {

                    // On failure the open button goes back to its open label, so the user can
                    // retry by hand.
                    SetButtonText(this.buttonOpen_setwifi, language.buttonOpen);
                    AddRichTextBoxMess(this.rtbDataAccept_setwifi, "Restart Open serial port fail");
                }
            }
            catch
            {


            }
            return false;
        }
        /// <summary>
        /// Enables or disables a group box from any thread. When called off the UI thread, it
        /// re-invokes itself on the control's thread through the CallBackGroupBox delegate and
        /// waits for it. obj must be a boxed bool, or the cast throws InvalidCastException.
        /// </summary>
        private void cbGroupBoxEnable(GroupBox gb, object obj)
        {

            if (gb.InvokeRequired)
            {
                gb.Invoke(new CallBackGroupBox(cbGroupBoxEnable), gb, obj);

            }
            else
            {
                gb.Enabled = (bool)obj;
            }

        }

    }
}

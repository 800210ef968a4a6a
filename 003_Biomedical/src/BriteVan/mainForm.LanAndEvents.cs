/*
 * These members of the main form drive the Ethernet (LAN) tab and host many small event handlers
 * shared with the other tabs. Opening the LAN serial port first calls the close routine of every
 * other serial user, then toggles on the button caption and tracks the result in flagComConnected.
 * Starting the LAN command normalizes the heartbeat and login packet text to hex, can register a
 * BB number online, persists the settings and starts CommandFormat.Instance. Most other handlers
 * copy a control's index or check state into a field that later code reads. WndProc refreshes port
 * lists when a port arrives or a device is removed.
 */
using CustomSeries;
using SerialDebug;
using System;
using System.Drawing.Imaging;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace BriteVan
{
    public partial class mainForm : Form
    {
        #region 以太网数据

        /// <summary>
        /// The close calls run before the caption test, so they run on both Open and Close clicks.
        /// frmFileSend is the only one guarded against null.
        /// </summary>
        private void buttonOpen_lan_Click(object sender, EventArgs e)
        {
            //关闭所有串口
            ucsharoru1.closeotherserialPort();
            closeotherserialPort(this.serialPort, this.buttonOpen);
            closeotherserialPort(this.serialPort_wifi, this.buttonOpen_setwifi);
            closeotherserialPort(this.serialPort_tiaoshi, this.button_zs_openseriesport);
            customSeries1.closeotherserialPort();
            uc2G4GConfig1.closeotherserialPort();
            loraParamSet1.closeotherserialPort();
            ucother1.closeotherserialPort();
            customMQTTSet1.closeotherserialPort();
            if (frmFileSend != null)
            {
                frmFileSend.closeotherserialPort();
            }
            ucshoaroown1.closeotherserialPort();
            // The caption is the state: it reads language.buttonOpen while the LAN port is closed,
            // and the else branch handles closing.
            if (buttonOpen_lan.Text.Trim().Equals(language.buttonOpen))
            {
                // Any empty port, baud, data bits, stop bits or parity field shows a message and
                // returns without touching serialPort_lan.
                if (comboBoxCom_lan.Text == "" || comboBoxBaudRate_lan.Text == "" || comboBoxDataBits_lan.Text == "" || comboBoxStopBits_lan.Text == "" || comboBoxParity_lan.Text == "")
                {
                    MessageBox.Show(language.seriesconfiginfo);
                    return;
                }
                else
                {
                    // Port name, data bits, stop bits and parity go into form-wide fields before
                    // connecting, overwriting whatever another tab stored there. The baud rate is
                    // passed straight from its combo box and not kept.
                    comboBoxComText = comboBoxCom_lan.Text;                
                    comboBoxDataBitsText = comboBoxDataBits_lan.Text;
                    comboBoxStopBitsText = comboBoxStopBits_lan.Text;
                    comboBoxParityText = comboBoxParity_lan.Text;
                    flagComConnected = Func_ConnectCom(this.serialPort_lan, comboBoxComText, comboBoxBaudRate_lan.Text, comboBoxDataBitsText, comboBoxStopBitsText, comboBoxParityText);
                    if (flagComConnected)//定义连接COM口是否已经成功，通过该标志记录是否已经连接 ,施加保护机制
                    {
                        // The caption flips only on success, so after a failed connect the button
                        // still reads Open and the user can retry.
                        buttonOpen_lan.Text = language.buttonClose;
                    }
                    else
                    {
                        MessageBox.Show(language.serialportstatusfail);

                    }

                }
            }
            else
            {
                // Both branches clear flagComConnected, so after a close the flag is false and the
                // caption reads Open whatever Func_CloseCom returns.
                if (Func_CloseCom(serialPort_lan))
                {
                    flagComConnected = false;//串口连接标志，flagComConnected
                }
                else
                {
                    flagComConnected = false;
                }
                SetButtonText(buttonOpen_lan, language.buttonOpen);
            }
        
        }

        private void btnClearAcceptData_lan_Click(object sender, EventArgs e)
        {
            //清除以太网数据接收助手
            ClearRichTextBoxMess(rtbDataAccept_lan, "");
        }
        /// <summary>
        /// Checks text entered in hex mode before it is used as a packet. For example "0A1" has odd
        /// length and fails before any character is looked at.
        /// </summary>
        bool isCheckChar(string text)
        {
            if (text.Length % 2 != 0)
                return false;
            // Length must be even because every two characters form one byte. Every character must
            // appear in hexChars. An empty string has even length and no characters to reject, so
            // it passes.
            for (int i = 0; i < text.Length; i++)
            {
                if (hexChars.IndexOf(text[i]) < 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Toggles on the caption like the port button. Start validates or converts both packets,
        /// may fetch a BB number, calls InitCommandLan, saves the settings, locks the parameter
        /// group and starts CommandFormat; Stop unlocks the group and closes CommandFormat.
        /// </summary>
        private void btnSetCmd_lan_Click(object sender, EventArgs e)
        {
            if (btnSetCmd_lan.Text.Trim().Equals(language.btnSetCmdStart))
            {
               
                // The trimmed text is what becomes the heartbeat packet, while the untrimmed box
                // text is what gets saved later. When hex mode is off, byteToHexStr turns the text
                // into its hex form.
                LanHeartContext = tbHeartContext_lan.Text.Trim();
                if (!this.checkBoxLANHeartCH.Checked)
                {
                    LanHeartContext = byteToHexStr(LanHeartContext);
                }
                else
                {
                    // A bad hex entry returns before anything is saved or started, and the caption
                    // stays at Start.
                    if (!isCheckChar(LanHeartContext))
                    {
                        MessageBox.Show("Hex数据格式不对。");
                        return;
                    }
                }
                // By this point LanHeartContext has already been updated, so a hex error in the
                // login packet returns with the new heartbeat value in place.
                LanLoginPckContext = textBoxLANLoginPckCConetxt.Text.Trim();
                if (!this.checkBoxLanLoginpck.Checked)
                {
                    LanLoginPckContext = byteToHexStr(LanLoginPckContext);
                }
                else
                {
                    if (!isCheckChar(LanLoginPckContext))
                    {
                        MessageBox.Show("Hex数据格式不对。");
                        return;
                    }
                }
                // An empty password is replaced with "12345678" in the box itself, so the same
                // value is sent to GetRegister and saved under tbDeviceBBPwd_lan. A null result or
                // a nonzero REA aborts before anything is saved. On success NUI is written into
                // the ID box and saved with the other settings.
                if (checkBoxAutoGenerateLANBBAcut.Checked)
                {
                    string PWD = tbDeviceBBPwd_lan.Text.Trim();
                    if (string.IsNullOrEmpty(PWD))
                        tbDeviceBBPwd_lan.Text = "12345678";
                    var result = VifyUserName.GetRegister("paraburn", tbDeviceBBPwd_lan.Text);
                    if (result == null || result.REA != 0)
                    {
                        MessageBox.Show("自动申请BB号失败");
                        return;
                    }
                    tbDeviceBBActId_lan.Text = result.NUI;
                }

                // InitCommandLan gets the negation of checkBoxLanHuanhang.Checked, the same
                // inversion checkBoxLanHuanhang_CheckedChanged applies to ischeckBoxLanHuanhang:
                // checked passes false.
                InitCommandLan(!this.checkBoxLanHuanhang.Checked);

                // Combo box settings are saved from the cached *_SelectedIndex fields kept by the
                // SelectedIndexChanged handlers, not read from the controls here. Text settings
                // are saved as strings, some trimmed and some not.
                ChangeConfiguration("tbServer1HostName_lan", tbServer1HostName_lan.Text.Trim());
                ChangeConfiguration("tbServer1Port_lan", tbServer1Port_lan.Text.Trim());
                ChangeConfiguration("tbSendHeartPackIntervalTime_lan", tbSendHeartPackIntervalTime_lan.Text.Trim());
                ChangeConfiguration("comboBoxHeartUse_lan", comboBoxHeartUse_lan_SelectedIndex.ToString());
                ChangeConfiguration("tbHeartContext_lan", tbHeartContext_lan.Text);
                ChangeConfiguration("tbStartGPRSSendIntervalTime_lan", tbStartGPRSSendIntervalTime_lan.Text);
                ChangeConfiguration("tbStartGPRSSendDataLength_lan", tbStartGPRSSendDataLength_lan.Text);
                ChangeConfiguration("comboWorkModel_lan", comboWorkModel_lan_SelectedIndex.ToString());
                ChangeConfiguration("comboBaudRase_lan", comboBaudRase_lan_SelectedIndex.ToString());
                ChangeConfiguration("tbDeviceBBActId_lan", tbDeviceBBActId_lan.Text);
                ChangeConfiguration("tbDeviceBBPwd_lan", tbDeviceBBPwd_lan.Text);
                ChangeConfiguration("ttbTuiBBAciId_lan", ttbTuiBBAciId_lan.Text);
                ChangeConfiguration("comboBox_lanckset", comboBox_lanckset_SelectedIndex.ToString());

                // Keeps the displayed baud text of comboBaudRase_lan, not its index, which was
                // saved separately above.
                this.comboBoxBaudRateTextCmd = comboBaudRase_lan.Text.Trim();
                SetButtonText(btnSetCmd_lan, language.btnSetCmdStop);
                gbGSMParam_lan.Enabled = false;
                // Start runs last, after every setting is stored and gbGSMParam_lan is disabled,
                // so the parameters cannot be edited while the command runs.
                CommandFormat.Instance.Start();
            }
            else
            {
                // Stop re-enables the group through cbGroupBoxEnable instead of setting Enabled
                // directly as Start does.
                SetButtonText(btnSetCmd_lan, language.btnSetCmdStart);
                cbGroupBoxEnable(gbGSMParam_lan, true);
                CommandFormat.Instance.Close();
            }
            
        }



        #endregion
               
        /// <summary>
        /// Like the other SelectedIndexChanged handlers below, this only copies the new index into
        /// a field. An empty selection stores -1.
        /// </summary>
        private void comboBoxHeartUse_lan_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxHeartUse_lan_SelectedIndex = this.comboBoxHeartUse_lan.SelectedIndex;
        }

        private void comboWorkModel_lan_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboWorkModel_lan_SelectedIndex = this.comboWorkModel_lan.SelectedIndex;
        }

        private void comboBaudRase_lan_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBaudRase_lan_SelectedIndex = this.comboBaudRase_lan.SelectedIndex;
        }

        /// <summary>
        /// Zeroes the receive byte count and redraws its label, so the display matches the counter
        /// straight away.
        /// </summary>
        private void btnZhushouFuwei_Click(object sender, EventArgs e)
        {
            //各类统计复位
            zs_acceptdatabytes = 0; 
            cbUpdateLab(this.lab_zs_acceptareacount, zs_acceptdatabytes.ToString());
        }

        private void btnZhushouSendAreaFuWei_Click(object sender, EventArgs e)
        {
            //助手发送数据统计复位，用来统计发送字节数量
            this.zs_fasongdatabytescount = 0;
            cbUpdateLab(this.lab_zs_datasendarea, this.zs_fasongdatabytescount.ToString());
        }


        

        /// <summary>
        /// Choosing a history entry replaces the whole send area with that entry's text.
        /// </summary>
        private void comboBox_zhushou_historydata_SelectedIndexChanged(object sender, EventArgs e)
        {
            textBox_zs_senddataarea.Text = comboBox_zhushou_historydata.Text;
        }

        private void checkBox_zs_jiahuiche_CheckedChanged(object sender, EventArgs e)
        {
            ischeckBox_zs_jiahuiche = this.checkBox_zs_jiahuiche.Checked;
        }

        private void checkBox_zsjiahuanhang_CheckedChanged(object sender, EventArgs e)
        {
            ischeckBox_zsjiahuanhang = this.checkBox_zsjiahuanhang.Checked;
        }

        private void customSeries1_Load(object sender, EventArgs e)
        {

        }
        private void comboxPrinterDriverName_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void ttbTuiBBAciId_TextChanged(object sender, EventArgs e)
        {

        }

        private void comboBox_ckset_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBox_ckset_SelectedIndex = comboBox_ckset.SelectedIndex;
            
        }

        private void comboBox_lanckset_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBox_lanckset_SelectedIndex = comboBox_lanckset.SelectedIndex;
        }

        private void comboBox_setckwifi_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBox_setckwifi_SelectedIndex = comboBox_setckwifi.SelectedIndex;
        }



        /// <summary>
        /// Hex mode raises the heartbeat box limit from 128 to 256 characters and updates the hint
        /// label. The same 128/256 rule is used for the GSM login packet and both LAN packet boxes.
        /// </summary>
        private void cbGSMHeartPackContext_CheckedChanged(object sender, EventArgs e)
        {

            if (this.cbGSMHeartPackContext.Checked)
            {
                tbHeartContext.MaxLength = 256;
                label46.Text = "<=256字节";
            }
            else
            {
                tbHeartContext.MaxLength = 128;
                label46.Text = "<=128字节";
            }
        }


        private void cbGSMLoginPckCoentext_CheckedChanged(object sender, EventArgs e)
        {

            if (this.cbGSMLoginPckCoentext.Checked)
            {
                tbGSMLoginPckContext.MaxLength = 256;
                label12.Text = "<=256字节";
            }
            else
            {
                tbGSMLoginPckContext.MaxLength = 128;
                label12.Text = "<=128字节";
            }
        }


        private void comboBoxGSMLoginUse_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Unlike the other index handlers this stores SelectedIndex minus one: the first item
            // gives -1, the third gives 1, and no selection gives -2.
            comboBoxGSMLoginUse_SelectedIndex = this.comboBoxGSMLoginUse.SelectedIndex-1;
        }

              
        private void checkBoxLANHeartCH_CheckedChanged(object sender, EventArgs e)
        {
            
            if (this.checkBoxLANHeartCH.Checked)
            {
                label104.Text="<=256字节";
                tbHeartContext_lan.MaxLength = 256;
            }
            else
            {
                label104.Text = "<=128字节";
                tbHeartContext_lan.MaxLength = 128;
            }
        }

        private void checkBoxLanLoginpck_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkBoxLanLoginpck.Checked)
            {
                this.label15.Text = "<=256字节";
                this.textBoxLANLoginPckCConetxt.MaxLength = 256;
            }
            else
            {
                this.label15.Text = "<=128字节";
                this.textBoxLANLoginPckCConetxt.MaxLength = 128;
            }
        }

        private void comboBoxLANLoginUse_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxLANLoginUse_SelectedIndex = this.comboBoxLANLoginUse.SelectedIndex;
        }

        private void comboBox_landhcpuse_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBox_landhcpuse_SelectedIndex = this.comboBox_landhcpuse.SelectedIndex;
        }

        private void labBasicsBBNumber_wifi_Click(object sender, EventArgs e)
        {

        }

        private void comboBoxWifiStationDHCPUse_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxWifiStationDHCPUse_SelectedIndex = this.comboBoxWifiStationDHCPUse.SelectedIndex;
        }

        private void comboBoxWifiAPNumber_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxWifiAPNumber_SelectedIndex = this.comboBoxWifiAPNumber.SelectedIndex;
        }

        private void comboBoxWifiAPHeidap_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxWifiAPHeidap_SelectedIndex = this.comboBoxWifiAPHeidap.SelectedIndex;
        }

        private void comboBoxWifiDesType_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxWifiDesType_SelectedIndex = this.comboBoxWifiDesType.SelectedIndex;
        }

        private void comboBoxWIFILoginPackUse_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxWIFILoginPackUse_SelectedIndex = this.comboBoxWIFILoginPackUse.SelectedIndex;
        }

        /// <summary>
        /// The WiFi packet boxes use a limit of 400 in hex mode and 200 otherwise, with the label
        /// kept in step.
        /// </summary>
        private void checkBoxWifiHearPackHex_CheckedChanged(object sender, EventArgs e)
        {
            
            if (this.checkBoxWifiHearPackHex.Checked)
            {
                this.label41.Text = "<=400字节";
                this.tbHeartpackagecontext_wifi.MaxLength = 400;
            }
            else
            {
                this.label41.Text = "<=200字节";
                this.tbHeartpackagecontext_wifi.MaxLength = 200;
            }
        }
        private void checkBoxWifiLoginPckHex_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkBoxWifiLoginPckHex.Checked)
            {
                this.label42.Text = "<=400字节";
                this.tbWifiLoginPckContext.MaxLength = 400;
            }
            else
            {
                this.label42.Text = "<=200字节";
                this.tbWifiLoginPckContext.MaxLength = 200;
            }
        }

        private void label41_Click(object sender, EventArgs e)
        {

        }

        private void groupBox_setwifi_Enter(object sender, EventArgs e)
        {

        }

        private void labSoftAPSSIDPassword_wifi_Click(object sender, EventArgs e)
        {

        }

        private void tbSoftAPSSID_wifi_TextChanged(object sender, EventArgs e)
        {

        }

        private void tbSoftAPSSIDPassword_wifi_TextChanged(object sender, EventArgs e)
        {

        }

        private void labSoftAPSSID_wifi_Click(object sender, EventArgs e)
        {

        }

        private void label42_Click(object sender, EventArgs e)
        {

        }

        private void checkBoxGSMRegister_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void button1_Click(object sender, EventArgs e)
        {
            
        }

        private void button2_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// The three Huanhang handlers store the inverse of the check box: checked stores false,
        /// unchecked stores true.
        /// </summary>
        private void checkBoxWifiHuanhang_CheckedChanged(object sender, EventArgs e)
        {
            ischeckBoxWifiHuanhang = !this.checkBoxWifiHuanhang.Checked;
        }
        private void checkBoxGSMHuanhang_CheckedChanged(object sender, EventArgs e)
        {
            IscheckBoxGSMHuanhangChecd = !this.checkBoxGSMHuanhang.Checked;
        }

        private void checkBoxLanHuanhang_CheckedChanged(object sender, EventArgs e)
        {
            ischeckBoxLanHuanhang = !this.checkBoxLanHuanhang.Checked;
        }

        /// <summary>
        /// The auto-generate BB handlers copy the check state unchanged, unlike the inverted
        /// Huanhang fields above.
        /// </summary>
        private void checkBoxAutoGenerateWifiBB_CheckedChanged(object sender, EventArgs e)
        {
            ischeckBoxAutoGenerateWifiBB = this.checkBoxAutoGenerateWifiBB.Checked;
        }
        private void checkBoxAutogenerateGSMBB_CheckedChanged(object sender, EventArgs e)
        {
            ischeckBoxAutogenerateGSMBB = this.checkBoxAutogenerateGSMBB.Checked;
        }
        private void checkBoxAutoGenerateLANBBAcut_CheckedChanged(object sender, EventArgs e)
        {
            ischeckBoxAutoGenerateLANBBAcut = this.checkBoxAutoGenerateLANBBAcut.Checked;
        }

        private void getCurrentCommandWIFI_Load(object sender, EventArgs e)
        {

        }

        private void mainForm_Load(object sender, EventArgs e)
        {

        }



        /// <summary>
        /// The log name is stored trimmed, so leading or trailing spaces in the box are not part of
        /// LogStr.
        /// </summary>
        private void tbLogName_TextChanged(object sender, EventArgs e)
        {
            LogStr = this.tbLogName.Text.Trim();
        }




        /// <summary>
        /// Watches WM_DEVICE_CHANGE. wParam 0x8004 (device removal complete) refreshes with
        /// UpdateComboBox(2) for any device type. 0x8000 (device arrival) refreshes with
        /// UpdateComboBox(0) only when the broadcast header's device type is 3, a port.
        /// </summary>
        protected override void WndProc(ref Message m)
        {

            if (m.Msg == WM_DEVICE_CHANGE)
            {
                switch (m.WParam.ToInt32())
                {
                    case 0x8004:
                        UpdateComboBox(2);
                        break;
                    case 0x8000:
                        // LParam points to a DEV_BROADCAST_HDR for arrival events, so it is
                        // marshalled only in this case to read the device type.
                        DEV_BROADCAST_HDR devHdr = (DEV_BROADCAST_HDR)Marshal.PtrToStructure(m.LParam, typeof(DEV_BROADCAST_HDR));
                        if (devHdr.dbch_devicetype == 3)
                        {
                            UpdateComboBox(0);
                            
                        }
                        break;

                }
            }
            // Every message, device change or not, still goes to the base handler so normal form
            // processing continues.
            base.WndProc(ref m);
        }

        #region 日志保存

        /// <summary>
        /// Cancelling the dialog leaves both tbPath and savelogfold unchanged; OK stores the chosen
        /// folder in both.
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                this.tbPath.Text = fbd.SelectedPath;
                savelogfold = this.tbPath.Text;
            }
        }
        #endregion

        private void loraParamSet1_Load(object sender, EventArgs e)
        {

        }



        /// <summary>
        /// These three handlers mirror the check boxes into fields so other code can read the
        /// command-check choice without reading the controls.
        /// </summary>
        private void cbCheckGSMCommand_CheckedChanged(object sender, EventArgs e)
        {
            this.cbCheckGSMCommand_Checked = this.cbCheckGSMCommand.Checked;
        }

        private void cbCheckLanCommand_CheckedChanged(object sender, EventArgs e)
        {
            this.cbCheckLanCommand_Checked = cbCheckLanCommand.Checked;
        }

        private void cbCheckWifiCommand_CheckedChanged(object sender, EventArgs e)
        {
            this.cbCheckWifiCommand_Checked = this.cbCheckWifiCommand.Checked;
        }
        /// <summary>
        /// Besides setting IsSendFileCommand, this shows the file interval label and box only while
        /// the box is checked.
        /// </summary>
        private void cbSendCommand_CheckedChanged(object sender, EventArgs e)
        {
            IsSendFileCommand = this.cbSendCommand.Checked;
            labFileInterval.Visible = IsSendFileCommand;
            tbFileInterval.Visible = IsSendFileCommand;
        }

        /// <summary>
        /// Any exception thrown during disposal is caught and ignored. If components.Dispose
        /// throws, base.Dispose is skipped for that call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch
            {
            }
            
        }
    }
}

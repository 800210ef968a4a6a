/*
 * Configures and drives the form's serial links. InitUIText fills the settings controls and their
 * mirrored index fields from appSettings. The open button closes every other port before
 * Func_ConnectCom opens serialPort with the chosen name, baud, data bits, stop bits and parity.
 * Rows arriving on the GSM and LAN ports are split out by AnalysisVirComData and checked against
 * the expected reply held by the shared CommandFormat.Instance; when a write sequence reports
 * finished, the handler closes the port, reopens it with a parity and stop-bit pair picked from a
 * combo index, and syncs the combos to match. The DataReceived handlers run off the UI thread, so
 * every control change goes through the Invoke-based helpers, and one flagComConnected field
 * serves the GSM, LAN and Wi-Fi send paths.
 */
#region Using directives

using System;
using System.Configuration;
using System.IO;
using System.IO.Ports;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using CustomSeries;

#endregion

namespace BriteVan
{
    public partial class mainForm : Form
    {
        /// <summary>
        /// Loads each form field from appSettings. Any missing key or non-numeric index throws
        /// inside int.Parse. The catch below then stops the load at that point and shows the error,
        /// so every field after the failing key keeps its designer default.
        /// </summary>
        private void InitUIText()
        {
            try
            {
                tbServer1HostName.Text = ConfigurationManager.AppSettings["tbServer1HostName"];
                tbServer1Port.Text = ConfigurationManager.AppSettings["tbServer1Port"];
                tbSendHeartPackIntervalTime.Text = ConfigurationManager.AppSettings["tbSendHeartPackIntervalTime"];
                // The int field is written before the control. An index outside the combo's list
                // throws ArgumentOutOfRangeException and, like a parse failure, ends the load in
                // the catch.
                comboBoxHeartUse_SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboBoxHeartUse"]);
                comboBoxHeartUse.SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboBoxHeartUse"]);
                tbHeartContext.Text = ConfigurationManager.AppSettings["tbHeartContext"];

                tbStartGPRSSendIntervalTime.Text = ConfigurationManager.AppSettings["tbStartGPRSSendIntervalTime"];
                tbStartGPRSSendDataLength.Text = ConfigurationManager.AppSettings["tbStartGPRSSendDataLength"];
                // comboBaudRase_SelectedIndex is the field the GSM reconnect in
                // serialPort_DataReceived reads to pick the new baud entry, so the stored config
                // index decides it until the user changes the combo.
                comboBaudRase_SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboBaudRase"]);
                comboBaudRase.SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboBaudRase"]);
                tbAPNName.Text = ConfigurationManager.AppSettings["tbAPNName"];
                tbAPNUserName.Text = ConfigurationManager.AppSettings["tbAPNUserName"];
                tbPassword.Text = ConfigurationManager.AppSettings["tbPassword"];
                tbDeviceBBActId.Text = ConfigurationManager.AppSettings["tbDeviceBBActId"];
                tbDeviceBBPwd.Text = ConfigurationManager.AppSettings["tbDeviceBBPwd"];
                ttbTuiBBAciId.Text = ConfigurationManager.AppSettings["ttbTuiBBAciId"];
                comboWorkModel_SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboWorkModel"]);
                comboWorkModel.SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboWorkModel"]);

                // The COM settings are kept as the raw config strings. buttonOpen_Click writes
                // these same string fields back with ChangeConfiguration after a successful open.
                comboBoxCom_SelectedIndex = ConfigurationManager.AppSettings["comboBoxCom"];
                comboBoxBaudRate_SelectedIndex = ConfigurationManager.AppSettings["comboBoxBaudRate"];
                comboBoxParity_SelectedIndex = ConfigurationManager.AppSettings["comboBoxParity"];
                comboBoxStopBits_SelectedIndex = ConfigurationManager.AppSettings["comboBoxStopBits"];
                comboBoxDataBits_Selected = ConfigurationManager.AppSettings["comboBoxDataBits"];
            
                // Parsing happens only after all five strings are stored, so a bad value here
                // still leaves the string fields holding what the config contained.
                comboBoxCom.SelectedIndex = int.Parse(comboBoxCom_SelectedIndex);
                comboBoxBaudRate.SelectedIndex = int.Parse(comboBoxBaudRate_SelectedIndex);
                comboBoxParity.SelectedIndex = int.Parse(comboBoxParity_SelectedIndex);
                comboBoxStopBits.SelectedIndex = int.Parse(comboBoxStopBits_SelectedIndex);
                comboBoxDataBits.SelectedIndex = int.Parse(comboBoxDataBits_Selected);

            ////setwifi
                comboBoxCom_setwifi_SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboBoxCom_setwifi"]);

                // For the Wi-Fi port each key is parsed into its int field first and then applied
                // to the control, the reverse of the COM block above.
                comboBoxBaudRate_setwifi_SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboBoxBaudRate_setwifi"]);
                comboBoxParity_setwifi_SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboBoxParity_setwifi"]);
                comboBoxStopBits_setwifi_SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboBoxStopBits_setwifi"]);
                comboBoxDataBits_setwifi_SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboBoxDataBits_setwifi"]);
                comboBoxCom_setwifi.SelectedIndex = comboBoxCom_setwifi_SelectedIndex;
                comboBoxBaudRate_setwifi.SelectedIndex = comboBoxBaudRate_setwifi_SelectedIndex;
                comboBoxParity_setwifi.SelectedIndex = comboBoxParity_setwifi_SelectedIndex;
                comboBoxStopBits_setwifi.SelectedIndex = comboBoxStopBits_setwifi_SelectedIndex;
                comboBoxDataBits_setwifi.SelectedIndex = comboBoxDataBits_setwifi_SelectedIndex;
                tbTargetAddress_wifi.Text = ConfigurationManager.AppSettings["tbTargetAddress_wifi"];
                tbTargetPort_wifi.Text = ConfigurationManager.AppSettings["tbTargetPort_wifi"];

                // These five Wi-Fi combos are set straight from config, and their int fields are
                // copied back from the controls further down.
                comboBox_WorkModel_wifi.SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboBox_WorkModel_wifi"]);
                comboBox_wifiWorkmodel_wifi.SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboBox_wifiWorkmodel_wifi"]);
                comboBox_SocketWorkModel_wifi.SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboBox_SocketWorkModel_wifi"]);
                textBox_heartpackagetime_wifi.Text = ConfigurationManager.AppSettings["textBox_heartpackagetime_wifi"];
                comboBox_heartpackageonoff_wifi.SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboBox_heartpackageonoff_wifi"]);
                tbHeartpackagecontext_wifi.Text = ConfigurationManager.AppSettings["tbHeartpackagecontext_wifi"];
                comboBox_seriesbaserate_wifi.SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboBox_seriesbaserate_wifi"]);
                tbSeriesSendDataIntervalTime_wifi.Text = ConfigurationManager.AppSettings["tbSeriesSendDataIntervalTime_wifi"];
                tbSeriesSendDataLength_wifi.Text = ConfigurationManager.AppSettings["tbSeriesSendDataLength_wifi"];
                tbBasicsAccountBB_wifi.Text = ConfigurationManager.AppSettings["tbBasicsAccountBB_wifi"];
                tbTargetAccountBB_wifi.Text = ConfigurationManager.AppSettings["tbTargetAccountBB_wifi"];
                tbStationSSID_wifi.Text = ConfigurationManager.AppSettings["tbStationSSID_wifi"];
                tbStationSSIDPassword_wifi.Text = ConfigurationManager.AppSettings["tbStationSSIDPassword_wifi"];
                tbSoftAPSSID_wifi.Text = ConfigurationManager.AppSettings["tbSoftAPSSID_wifi"];
                tbSoftAPSSIDPassword_wifi.Text = ConfigurationManager.AppSettings["tbSoftAPSSIDPassword_wifi"];

                // Copying from the controls rather than parsing again leaves each field equal to
                // the index the control accepted.
                comboBox_WorkModel_wifi_Selected = comboBox_WorkModel_wifi.SelectedIndex;
                comboBox_wifiWorkmodel_wifi_SelectedIndex = comboBox_wifiWorkmodel_wifi.SelectedIndex;
                comboBox_SocketWorkModel_wifi_SelectedIndex = comboBox_SocketWorkModel_wifi.SelectedIndex;
                comboBox_heartpackageonoff_wifi_SelectedIndex = comboBox_heartpackageonoff_wifi.SelectedIndex;
                comboBox_seriesbaserate_wifi_SelectedIndex = comboBox_seriesbaserate_wifi.SelectedIndex;

                // Only the controls are assigned here. No mirrored field is written for these
                // three combos in this method, including comboBox_ckset_SelectedIndex, which the
                // GSM reconnect reads.
                comboBox_ckset.SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboBox_ckset"]);
                comboBox_lanckset.SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboBox_lanckset"]);
                comboBox_setckwifi.SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboBox_setckwifi"]);

            /////////////lan
                tbServer1HostName_lan.Text = ConfigurationManager.AppSettings["tbServer1HostName_lan"];
                tbServer1Port_lan.Text = ConfigurationManager.AppSettings["tbServer1Port_lan"];
                tbSendHeartPackIntervalTime_lan.Text = ConfigurationManager.AppSettings["tbSendHeartPackIntervalTime_lan"];
                tbHeartContext_lan.Text = ConfigurationManager.AppSettings["tbHeartContext_lan"];
                tbStartGPRSSendIntervalTime_lan.Text = ConfigurationManager.AppSettings["tbStartGPRSSendIntervalTime_lan"];
                tbStartGPRSSendDataLength_lan.Text = ConfigurationManager.AppSettings["tbStartGPRSSendDataLength_lan"];
                tbDeviceBBActId_lan.Text = ConfigurationManager.AppSettings["tbDeviceBBActId_lan"];
                ttbTuiBBAciId_lan.Text = ConfigurationManager.AppSettings["ttbTuiBBAciId_lan"];
                // interval_time has no null check, so a missing key throws here and skips the
                // optional LAN combos, the login defaults and the CommandFormat setup below.
                interval_time = int.Parse(ConfigurationManager.AppSettings["interval_time"]);

                // The three LAN combo keys are optional: when a key is absent, the combo and its
                // field keep their current values. A present but non-numeric value still throws
                // into the catch.
                if (ConfigurationManager.AppSettings["comboBoxHeartUse_lan"] != null)
                {
                    comboBoxHeartUse_lan.SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboBoxHeartUse_lan"]);
                    comboBoxHeartUse_lan_SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboBoxHeartUse_lan"]);
                }
                if (ConfigurationManager.AppSettings["comboWorkModel_lan"] != null)
                {
                    comboWorkModel_lan.SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboWorkModel_lan"]);
                    comboWorkModel_lan_SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboWorkModel_lan"]);
                }
       
                if (ConfigurationManager.AppSettings["comboBaudRase_lan"] != null)
                {
                    comboBaudRase_lan.SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboBaudRase_lan"]);

                    comboBaudRase_lan_SelectedIndex = int.Parse(ConfigurationManager.AppSettings["comboBaudRase_lan"]); 
                }

                // Both login-use combos always start on the first entry; their choice is not read
                // from config.
                comboBoxGSMLoginUse.SelectedIndex = 0;
                comboBoxLANLoginUse.SelectedIndex = 0;

                // The shared CommandFormat singleton is set up last, so it is initialised only
                // when every key above loaded without an exception.
                CommandFormat.Instance.Init("\r", null, null);
                  

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        //更新组合框的SelectedIndex
        private void SetIndexCombo(ComboBox combo, string index)
        {
            // Sets a combo's index from a string on any thread. A call off the UI thread re-enters
            // itself through Invoke, which blocks until the UI thread runs it. Parse errors and
            // out-of-range indexes are swallowed, so a bad index leaves the selection unchanged
            // and shows no message.
            try
            {
                if (combo.InvokeRequired)
                {
                    combo.Invoke(new CallBackCombox(SetIndexCombo), new object[] { combo, index });
                }
                else
                {
                    combo.SelectedIndex = int.Parse(index);
                }
            }
            catch (Exception) { }
        }

        //更新Btn的工作状态
        private void SetButtonText(Button btn, string text)
        {
            // Same marshalling pattern for a button caption; exceptions are dropped silently.
            try
            {
                if (btn.InvokeRequired)
                {
                    btn.Invoke(new CallBackButton(SetButtonText), new object[] { btn, text });
                }
                else
                {
                    btn.Text = text;
                }
            }
            catch (Exception) { }
        }

    
        //接受事件处理
        private void serialPort_DataReceived(object obj, SerialDataReceivedEventArgs e)
        {
            // Runs on the SerialPort's event thread, not the UI thread, which is why all output
            // goes through AddRichTextBoxMess and the other Invoke helpers. A null from GetDataRow
            // ends the event early. Any exception, including one from the reconnect below, is
            // swallowed, and the remaining rows of the batch are dropped.
            try
            {
                string[] rows = AnalysisVirComData.Instance.GetDataRow(serialPort);
                if (rows == null) return;
                foreach (string d in rows)
                {
                    this.AddRichTextBoxMess(this.rtbDataAccept, "Receive ：" + d.Trim());
                    // Each row goes to getCurrentCommandGSM before the CommandFormat checks,
                    // whatever mode CommandFormat is in.
                    getCurrentCommandGSM.Receiver(d);
                    #region  指令分析和判断
                    // CommandFormat.Instance is shared with the LAN handler, so its mode and
                    // current command apply to whichever port is replying.
                    switch (CommandFormat.Instance.eType)
                    {
                        case CommandType.eSelect:
                            if (CommandFormat.Instance.CurCmdFmt == null) break;
                            // Query replies match case-insensitively as a substring. For example,
                            // a ReturnResult of "OK" is satisfied by a row "ok" or "+OK".
                            if (d.ToLower().Contains(CommandFormat.Instance.CurCmdFmt.ReturnResult.ToLower()))
                            {
                                // Marks the current query as answered on the shared object;
                                // nothing here advances to another query.
                                CommandFormat.Instance.CurCmdFmt.IsSuccess = true;
                                this.AddRichTextBoxMess(this.rtbDataAccept, "查询返回结果：" + CommandFormat.Instance.CurCmdFmt.ReturnResult);

                                this.AddRichTextBoxMess(this.rtbDataAccept, "查询--> 返回结果--〉成功");
                            }
                            break;
                        case CommandType.eSend:
                            // Write replies are matched case-sensitively, unlike queries. A row
                            // that contains neither CurResult nor CurError is only logged.
                            if (d.Contains(CommandFormat.Instance.CurResult))
                            {
                                this.AddRichTextBoxMess(this.rtbDataAccept, "命令返回结果：" + CommandFormat.Instance.CurResult);
                                this.AddRichTextBoxMess(this.rtbDataAccept, "设置--> 返回结果--〉成功");
                                // Only the reply that finishes the sequence triggers the close and
                                // reopen; earlier successes are just logged.
                                if (CommandFormat.Instance.IsFinished)
                                {
                                    this.AddRichTextBoxMess(this.rtbDataAccept, "设置完毕");
                                    CommandFormat.Instance.Close();
                                    // The port is closed from inside its own DataReceived handler
                                    // and then reopened later in this same call, on the event
                                    // thread.
                                    this.Func_CloseCom(this.serialPort);
                                    // The combo index is shifted down by one before the switch.
                                    // Index 0 becomes -1 and falls to default, which leaves
                                    // flagComConnected false and the port closed. Index 3 becomes
                                    // case 2 and reopens at 8 data bits, 1 stop bit and Even
                                    // parity. The port name and baud come from comboBoxComText and
                                    // comboBoxBaudRateTextCmd, not from the combos.
                                    switch (comboBox_ckset_SelectedIndex - 1)
                                    {
                                        case 0:
                                            // Only the parity changes across these cases; data
                                            // bits stay "8" and stop bits are "1" or "2".
                                            this.flagComConnected = this.Func_ConnectCom(this.serialPort, this.comboBoxComText, this.comboBoxBaudRateTextCmd, "8", "1", "None");
                                            break;
                                        case 1:
                                            this.flagComConnected = this.Func_ConnectCom(this.serialPort, this.comboBoxComText, this.comboBoxBaudRateTextCmd, "8", "1", "Odd");
                                            break;
                                        case 2:
                                            this.flagComConnected = this.Func_ConnectCom(this.serialPort, this.comboBoxComText, this.comboBoxBaudRateTextCmd, "8", "1", "Even");
                                            break;
                                        case 3:
                                            this.flagComConnected = this.Func_ConnectCom(this.serialPort, this.comboBoxComText, this.comboBoxBaudRateTextCmd, "8", "2", "None");
                                            break;
                                        case 4:
                                            this.flagComConnected = this.Func_ConnectCom(this.serialPort, this.comboBoxComText, this.comboBoxBaudRateTextCmd, "8", "2", "Odd");
                                            break;
                                        case 5:
                                            this.flagComConnected = this.Func_ConnectCom(this.serialPort, this.comboBoxComText, this.comboBoxBaudRateTextCmd, "8", "2", "Even");
                                            break;
                                        default:
                                            this.flagComConnected = false;
                                            break;
                                    }

                                    // Runs whether or not the reopen succeeded: it restores the
                                    // start caption and re-enables the GSM parameter group.
                                    if (ischeckBoxAutogenerateGSMBB)
                                    {
                                        this.SetButtonText(this.btnSetCmd, language.btnSetCmdStart);
                                        cbGroupBoxEnable(this.gbGSMParam, true);
                                    }
                                    // Both conditions are needed for this branch. With
                                    // comboBaudRase_SelectedIndex at 0, the else branch runs and
                                    // logs a failed reopen even when flagComConnected is true.
                                    if (flagComConnected && comboBaudRase_SelectedIndex > 0)
                                    {
                                        this.AddRichTextBoxMess(this.rtbDataAccept, "Restart Open serial port success");

                                        // The two baud lists are offset by one entry. For example,
                                        // comboBaudRase index 3 selects comboBoxBaudRate index 2,
                                        // and 2 is saved.
                                        this.SetIndexCombo(comboBoxBaudRate, (comboBaudRase_SelectedIndex - 1).ToString());
                                        // Only the baud index is saved to configuration; the
                                        // parity, stop-bit and data-bit combos below change on
                                        // screen only.
                                        this.ChangeConfiguration("comboBoxBaudRate", (comboBaudRase_SelectedIndex - 1).ToString());
                                        // The caption now holds the close text because the port is
                                        // open again; buttonOpen_Click decides between open and
                                        // close from this text.
                                        this.SetButtonText(this.buttonOpen, language.buttonClose);
                                        // Cases 0 to 5 map to the parity, stop-bit and data-bit
                                        // combo indexes by their position in those lists.
                                        switch (comboBox_ckset_SelectedIndex - 1)
                                        {
                                            case 0:
                                                this.SetIndexCombo(comboBoxParity, "0");
                                                this.SetIndexCombo(comboBoxStopBits, "0");
                                                this.SetIndexCombo(comboBoxDataBits, "0");
                                                break;
                                            case 1:
                                                // In this table Odd parity is index 3 in
                                                // comboBoxParity, and Even (case 2) is index 1.
                                                this.SetIndexCombo(comboBoxParity, "3");
                                                this.SetIndexCombo(comboBoxStopBits, "0");
                                                this.SetIndexCombo(comboBoxDataBits, "0");
                                                break;
                                            case 2:
                                                this.SetIndexCombo(comboBoxParity, "1");
                                                this.SetIndexCombo(comboBoxStopBits, "0");
                                                this.SetIndexCombo(comboBoxDataBits, "0");
                                                break;
                                            case 3:
                                                this.SetIndexCombo(comboBoxParity, "0");
                                                // Two stop bits is index 2 in comboBoxStopBits,
                                                // matching the "2" passed to Func_ConnectCom for
                                                // cases 3 to 5.
                                                this.SetIndexCombo(comboBoxStopBits, "2");
                                                this.SetIndexCombo(comboBoxDataBits, "0");
                                                break;
                                            case 4:
                                                this.SetIndexCombo(comboBoxParity, "3");
                                                this.SetIndexCombo(comboBoxStopBits, "2");
                                                this.SetIndexCombo(comboBoxDataBits, "0");
                                                break;
                                            case 5:
                                                this.SetIndexCombo(comboBoxParity, "1");
                                                this.SetIndexCombo(comboBoxStopBits, "2");
                                                this.SetIndexCombo(comboBoxDataBits, "0");
                                                break;
                                        }
                                        // When checked, a query sequence starts on the reopened
                                        // port. Its replies come back through this handler and are
                                        // matched in the eSelect branch once CommandFormat is in
                                        // that mode.
                                        if (this.cbCheckGSMCommand_Checked)
                                        {
                                            CommandFormat.Instance.SendSelectCommands();

                                        }
                                    }
                                    else
                                    {
                                        // The caption goes back to the open text, so the next
                                        // click on buttonOpen tries to open rather than close.
                                        this.SetButtonText(this.buttonOpen, language.buttonOpen);
                                        this.AddRichTextBoxMess(this.rtbDataAccept, "Restart Open serial port fail");
                                    }
                                }
                            }
                            else if (d.Contains(CommandFormat.Instance.CurError))
                            {
                                this.AddRichTextBoxMess(this.rtbDataAccept, "命令返回结果：" + CommandFormat.Instance.CurError);
                                this.AddRichTextBoxMess(this.rtbDataAccept, "设置--> 返回结果--〉失败");
                            }
                            break;
                    }
                    #endregion
                }
            }
            catch (Exception) { }
        }

        //接受事件处理
        private void serialPort_DataReceived_lan(object obj, SerialDataReceivedEventArgs e)
        {
            // LAN version of serialPort_DataReceived for serialPort_lan. The reconnect switch uses
            // comboBox_lanckset_SelectedIndex without the minus-one shift, and the handler waits a
            // second between close and reopen. Success needs only flagComConnected, and no baud
            // index is saved to configuration. It still reopens with comboBoxComText and
            // comboBoxBaudRateTextCmd, the same fields the GSM path uses.
            try
            {
                string[] rows = AnalysisVirComData.Instance.GetDataRow(serialPort_lan);
                if (rows == null) return;
                foreach (string d in rows)
                {
                    this.AddRichTextBoxMess(this.rtbDataAccept_lan, "Receive ：" + d.Trim());
                    // Rows go to getCurrentCommandLAN before the shared CommandFormat checks.
                    getCurrentCommandLAN.Receiver(d);

                    #region  指令分析和判断
                    switch (CommandFormat.Instance.eType)
                    {
                        case CommandType.eSelect:
                            if (CommandFormat.Instance.CurCmdFmt == null) break;
                            if (d.ToLower().Contains(CommandFormat.Instance.CurCmdFmt.ReturnResult.ToLower()))
                            {
                                CommandFormat.Instance.CurCmdFmt.IsSuccess = true;
                                this.AddRichTextBoxMess(this.rtbDataAccept_lan, "查询返回结果：" + CommandFormat.Instance.CurCmdFmt.ReturnResult);
                                this.AddRichTextBoxMess(this.rtbDataAccept_lan, "查询--> 返回结果--〉成功");

                            }
                            break;
                        case CommandType.eSend:
                            if (d.Contains(CommandFormat.Instance.CurResult))
                            {
                                this.AddRichTextBoxMess(this.rtbDataAccept_lan, "命令返回结果：" + CommandFormat.Instance.CurResult);
                                this.AddRichTextBoxMess(this.rtbDataAccept_lan, "设置--> 返回结果--〉成功");
                                if (CommandFormat.Instance.IsFinished)
                                {
                                    this.AddRichTextBoxMess(this.rtbDataAccept_lan, "设置完毕");
                                    CommandFormat.Instance.Close();
                                    this.Func_CloseCom(this.serialPort_lan);
                                    // This sleep blocks the serial event thread. Together with the
                                    // 500 ms at the start of Func_ConnectCom, the port stays
                                    // closed for about 1.5 s before it reopens.
                                    Thread.Sleep(1000);
                                    // No shift here: index 0 reopens at 8 data bits, 1 stop bit
                                    // and no parity, and any index above 5 lands in default with
                                    // flagComConnected false.
                                    switch (comboBox_lanckset_SelectedIndex)
                                    {
                                        case 0:
                                            this.flagComConnected = this.Func_ConnectCom(this.serialPort_lan, this.comboBoxComText, this.comboBoxBaudRateTextCmd, "8", "1", "None");
                                            break;
                                        case 1:
                                            this.flagComConnected = this.Func_ConnectCom(this.serialPort_lan, this.comboBoxComText, this.comboBoxBaudRateTextCmd, "8", "1", "Odd");
                                            break;
                                        case 2:
                                            this.flagComConnected = this.Func_ConnectCom(this.serialPort_lan, this.comboBoxComText, this.comboBoxBaudRateTextCmd, "8", "1", "Even");
                                            break;
                                        case 3:
                                            this.flagComConnected = this.Func_ConnectCom(this.serialPort_lan, this.comboBoxComText, this.comboBoxBaudRateTextCmd, "8", "2", "None");
                                            break;
                                        case 4:
                                            this.flagComConnected = this.Func_ConnectCom(this.serialPort_lan, this.comboBoxComText, this.comboBoxBaudRateTextCmd, "8", "2", "Odd");
                                            break;
                                        case 5:
                                            this.flagComConnected = this.Func_ConnectCom(this.serialPort_lan, this.comboBoxComText, this.comboBoxBaudRateTextCmd, "8", "2", "Even");
                                            break;
                                        default:
                                            this.flagComConnected = false;
                                            break;
                                    }
                                    // Runs whatever the reopen result, restoring the start caption
                                    // and re-enabling the LAN parameter group.
                                    if (ischeckBoxAutoGenerateLANBBAcut)
                                    {
                                        this.SetButtonText(this.btnSetCmd_lan, language.btnSetCmdStart);
                                        cbGroupBoxEnable(this.gbGSMParam_lan, true);
                                    }

                                    // Unlike the GSM path, no baud index check gates this branch.
                                    if (flagComConnected)
                                    {
                                        this.AddRichTextBoxMess(this.rtbDataAccept_lan, "Restart Open serial port success");
                                        // The index is applied without the minus-one offset
                                        // used in the GSM path.
                                        this.SetIndexCombo(comboBoxBaudRate_lan, comboBaudRase_lan_SelectedIndex.ToString());

                                        this.SetButtonText(this.buttonOpen_lan, language.buttonClose);
                                        // Same index table as the GSM path, applied to the _lan
                                        // combos. With no default case, any other index leaves
                                        // those combos unchanged.
                                        switch (comboBox_lanckset_SelectedIndex)
                                        {
                                            case 0:
                                                this.SetIndexCombo(comboBoxParity_lan, "0");
                                                this.SetIndexCombo(comboBoxStopBits_lan, "0");
                                                this.SetIndexCombo(comboBoxDataBits_lan, "0");
                                                break;
                                            case 1:
                                                this.SetIndexCombo(comboBoxParity_lan, "3");
                                                this.SetIndexCombo(comboBoxStopBits_lan, "0");
                                                this.SetIndexCombo(comboBoxDataBits_lan, "0");
                                                break;
                                            case 2:
                                                this.SetIndexCombo(comboBoxParity_lan, "1");
                                                this.SetIndexCombo(comboBoxStopBits_lan, "0");
                                                this.SetIndexCombo(comboBoxDataBits_lan, "0");
                                                break;
                                            case 3:
                                                this.SetIndexCombo(comboBoxParity_lan, "0");
                                                this.SetIndexCombo(comboBoxStopBits_lan, "2");
                                                this.SetIndexCombo(comboBoxDataBits_lan, "0");
                                                break;
                                            case 4:
                                                this.SetIndexCombo(comboBoxParity_lan, "3");
                                                this.SetIndexCombo(comboBoxStopBits_lan, "2");
                                                this.SetIndexCombo(comboBoxDataBits_lan, "0");
                                                break;
                                            case 5:
                                                this.SetIndexCombo(comboBoxParity_lan, "1");
                                                this.SetIndexCombo(comboBoxStopBits_lan, "2");
                                                this.SetIndexCombo(comboBoxDataBits_lan, "0");
                                                break;
                                        }
                                        // cbCheckLanCommand_Checked gates a query sequence on the
                                        // reopened LAN port, run through the same CommandFormat
                                        // singleton.
                                        if (this.cbCheckLanCommand_Checked)
                                        {
                                            CommandFormat.Instance.SendSelectCommands();
                                        }
                                    }
                                    else
                                    {
                                        this.SetButtonText(this.buttonOpen_lan, language.buttonOpen);
                                        // This message already ends in "\n", so AddRichTextBoxMess
                                        // adds a second line break and leaves a blank line.
                                        this.AddRichTextBoxMess(this.rtbDataAccept_lan, "Restart Open serial port fail\n");
                                    }
                                }
                            }
                            else if (d.Contains(CommandFormat.Instance.CurError))
                            {
                                this.AddRichTextBoxMess(this.rtbDataAccept_lan, "命令返回结果：" + CommandFormat.Instance.CurError);
                                this.AddRichTextBoxMess(this.rtbDataAccept_lan, "设置--> 返回结果--〉失败");
                            }
                            break;
                    }
                    #endregion
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sends at most one queued command per call from sendcmds, writing to the given port and
        /// logging to the given box. An empty queue counts as success and returns true at once;
        /// false means the link flag is off or Write threw. The command is dequeued before the
        /// write, so a failed command is dropped from the queue, not retried.
        /// </summary>
        private bool SendMessage(SerialPort sport, RichTextBox rtb)
        {
            // flagComConnected is one shared flag, so this check reflects the last port opened,
            // closed or reconnected, which need not be sport.
            if (flagComConnected)
            {
                if (sendcmds.Count == 0)
                {
                    return true;
                }
                string cmd = sendcmds.Dequeue();
                try
                {
                    AddRichTextBoxMess(rtb, "发送命令：" + cmd + "\n");
                    // SerialPort.Write(string) sends the text as given with no NewLine appended,
                    // so each queued command must carry its own terminator.
                    sport.Write(cmd);
                    AddRichTextBoxMess(rtb, "成功发送：" + cmd + "\n");
                    return true;
                }
                catch (Exception)
                {
                    AddRichTextBoxMess(rtb, "发送命令：" + cmd + "失败\n");
                }
            }
            else
            {
                AddRichTextBoxMess(rtb, "串口已经断开，不能发送命令\n");
            }
            return false;
        }

        /// <summary>
        /// Unlike SendMessage, nothing is logged when the flag is off; the text is simply not sent.
        /// A write error, such as writing to a closed port, is logged to the GSM box.
        /// </summary>
        private void SendGSMGetCommand(string text)
        {
            if (flagComConnected)
            {

                try
                {
                    this.serialPort.Write(text);
                }
                catch
                {
                    AddRichTextBoxMess(rtbDataAccept, "发送命令：" + text + "失败\n");
                }
            }
        }
        /// <summary>
        /// Same as SendGSMGetCommand but for serialPort_lan, logging failures to the LAN box; the
        /// check uses the same shared flagComConnected.
        /// </summary>
        private void SendLANGetCommand(string text)
        {
            if (flagComConnected)
            {

                try
                {
                    this.serialPort_lan.Write(text);
                }
                catch
                {
                    AddRichTextBoxMess(rtbDataAccept_lan, "发送命令：" + text + "失败\n");
                }
            }
        }
        /// <summary>
        /// Wi-Fi version, writing to serialPort_wifi and logging failures to rtbDataAccept_setwifi.
        /// </summary>
        private void SendWIFIGetCommand(string text)
        {
            if (flagComConnected)
            {

                try
                {
                    this.serialPort_wifi.Write(text);
                }
                catch
                {
                    AddRichTextBoxMess(rtbDataAccept_setwifi, "发送命令：" + text + "失败\n");
                }
            }
        }


        /// <summary>
        /// Marshals a label caption update onto the UI thread with the same Invoke pattern; errors
        /// are ignored.
        /// </summary>
        private void cbUpdateLab(Label lab, string mess)
        {
            try
            {
                if (lab.InvokeRequired)
                {
                    lab.Invoke(new CallBackLabel(cbUpdateLab), new object[] { lab, mess });
                }
                else
                {
                    lab.Text = mess;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Appends a line to a log box from any thread. Invoke is synchronous, so a serial event
        /// thread calling this waits until the UI thread has appended the text.
        /// </summary>
        private void AddRichTextBoxMess(RichTextBox rtb, string mess)
        {
            try
            {
                if (rtb.InvokeRequired)
                {
                    rtb.Invoke(new CallBackRichTextBox(AddRichTextBoxMess), new object[] { rtb, mess });
                }
                else
                {
                    // TrimStart() trims whitespace, so a message with a leading
                    // newline is appended without the doubled break and without a trailing "\n".
                    if (rtb.Text.EndsWith("\n") && mess.StartsWith("\n"))
                    {
                        rtb.AppendText(mess.TrimStart());
                    }
                    else
                    {
                        // Every other message gets a line break added. A message that already ends
                        // in "\n", such as the send logs in SendMessage, therefore leaves an empty
                        // line after it.
                        rtb.AppendText(mess + "\n");
                    }
                    rtb.ScrollToCaret();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The mess argument is unused; it lets this method fit the CallBackRichTextBox delegate
        /// used for the Invoke call below.
        /// </summary>
        private void ClearRichTextBoxMess(RichTextBox rtb, string mess)
        {
            try
            {
                if (rtb.InvokeRequired)
                {
                    rtb.Invoke(new CallBackRichTextBox(ClearRichTextBoxMess), new object[] { rtb, mess });
                }
                else
                {
                    rtb.Clear();

                }
            }
            catch (Exception) { }
        }


        /// <summary>
        /// Keeps the int mirror in step with the user's choice. When the selection is cleared, the
        /// mirror holds -1.
        /// </summary>
        private void comboBoxHeartUse_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxHeartUse_SelectedIndex = comboBoxHeartUse.SelectedIndex;
        }

        /// <summary>
        /// Same mirroring for the work-mode combo.
        /// </summary>
        private void comboWorkModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboWorkModel_SelectedIndex = comboWorkModel.SelectedIndex;

        }

        private void comboBaudRase_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Like the heartbeat and work-mode handlers, this keeps the raw index. The reconnect
            // code applies the minus-one offset itself.
            comboBaudRase_SelectedIndex = comboBaudRase.SelectedIndex;
        }

        /// <summary>
        /// Closes a port that is open and resets its button to the open caption; a null or closed
        /// port is left alone and the flag keeps its value. Because flagComConnected is shared,
        /// closing another port this way also marks the link as down for every send path.
        /// </summary>
        private void closeotherserialPort(SerialPort serial,Button btn)
        {
            try
            {
                if (serial!=null&&serial.IsOpen)
                {
                    // Both branches clear the flag, so Func_CloseCom's result does not change the
                    // outcome.
                    if (Func_CloseCom(serial))
                    {
                        this.flagComConnected = false;
                    }
                    else
                    {
                        this.flagComConnected = false;
                    }
                    SetButtonText(btn, language.buttonOpen);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Toggles serialPort open or closed, choosing by the button caption. Before either action,
        /// it closes the LAN, Wi-Fi and debug ports here and asks each embedded settings control to
        /// close its own port.
        /// </summary>
        private void buttonOpen_Click(object sender, EventArgs e)
        {
            //关闭其他串口
            closeotherserialPort(this.serialPort_lan, this.buttonOpen_lan);
            closeotherserialPort(this.serialPort_wifi, this.buttonOpen_setwifi);
            closeotherserialPort(this.serialPort_tiaoshi, this.button_zs_openseriesport);
            customSeries1.closeotherserialPort();
            uc2G4GConfig1.closeotherserialPort();
            loraParamSet1.closeotherserialPort();
            ucsharoru1.closeotherserialPort();
            ucother1.closeotherserialPort();
            customMQTTSet1.closeotherserialPort();
            // frmFileSend is called with ?. and is skipped when it is null.
            frmFileSend?.closeotherserialPort();
            ucshoaroown1.closeotherserialPort();

            // The caption stands for the state: when it equals language.buttonOpen, the port is
            // treated as closed and this branch opens it.
            if (this.buttonOpen.Text.Trim().Equals(language.buttonOpen))
            {
                // Any empty field aborts with a message before anything is opened or saved.
                if (this.comboBoxCom.Text == "" || this.comboBoxBaudRate.Text == "" || this.comboBoxDataBits.Text == "" || this.comboBoxStopBits.Text == "" || this.comboBoxParity.Text == "")
                {
                    MessageBox.Show(language.seriesconfiginfo);
                    return;
                }
                // The post-burn reopen in the DataReceived handlers reuses these cached texts. The
                // baud rate is not cached here; the reopen reads comboBoxBaudRateTextCmd instead.
                this.comboBoxComText = this.comboBoxCom.Text;
                this.comboBoxDataBitsText = this.comboBoxDataBits.Text;
                this.comboBoxStopBitsText = this.comboBoxStopBits.Text;
                this.comboBoxParityText = this.comboBoxParity.Text;

                // Func_ConnectCom converts baud and data bits outside its try, so a non-numeric
                // entry throws out of this click handler.
                this.flagComConnected = this.Func_ConnectCom(this.serialPort, this.comboBoxComText, this.comboBoxBaudRate.Text, this.comboBoxDataBitsText, this.comboBoxStopBitsText, this.comboBoxParityText);
                if (this.flagComConnected)

                {
                    // Saves the string fields comboBoxCom_SelectedIndex and its siblings, the same
                    // fields InitUIText fills from these keys. The combos' own SelectedIndex is
                    // not read here.
                    this.ChangeConfiguration("comboBoxCom", this.comboBoxCom_SelectedIndex);
                    this.ChangeConfiguration("comboBoxBaudRate", this.comboBoxBaudRate_SelectedIndex);
                    this.ChangeConfiguration("comboBoxDataBits", this.comboBoxDataBits_Selected);
                    this.ChangeConfiguration("comboBoxStopBits", this.comboBoxStopBits_SelectedIndex);
                    this.ChangeConfiguration("comboBoxParity", this.comboBoxParity_SelectedIndex);
                    // Set directly, since a click handler already runs on the UI thread.
                    this.buttonOpen.Text = language.buttonClose;
                    return;
                }
                MessageBox.Show(language.serialportstatusfail);
                return;
            }
            else
            {

                // The close path clears flagComConnected whatever Func_CloseCom returns.
                if (this.Func_CloseCom(this.serialPort))
                {
                    this.flagComConnected = false;
                }
                else
                {
                    this.flagComConnected = false;
                }
                this.SetButtonText(this.buttonOpen, language.buttonOpen);
                return;
            }

        }

        /// <summary>
        /// 连接串口
        /// </summary>
        /// <param name="COM"></param>
        /// <param name="BaudRate"></param>
        /// <param name="DataBit"></param>
        /// <param name="StopBit"></param>
        /// <param name="Parity"></param>
        /// <returns></returns>
        private bool Func_ConnectCom(SerialPort sport, string COM, string BaudRate, string DataBit, string StopBit, string parity)
        {
            // Opens sport with the given framing and returns whether the open succeeded. The fixed
            // 500 ms pause runs on the caller's thread: the UI thread for a click, the serial
            // event thread for a reopen. An already open port is refused, with a message sent to
            // the Wi-Fi log box whichever port was passed.
            Thread.Sleep(500);
            if (sport.IsOpen)
            {
                this.AddRichTextBoxMess(rtbDataAccept_setwifi, "指定的串口已打开！");
                return false;
            }
            // The port name is the first match of the comid pattern in the COM text, not the whole
            // text; no match returns false without any message.
            Match match = this.comid.Match(COM);
            if (!match.Success)
                return false;

            // Convert.ToInt32 runs outside the try, so a non-numeric baud rate or data-bit count
            // throws FormatException to the caller; "115200", for example, sets 115200.
            sport.BaudRate = Convert.ToInt32(BaudRate);

            sport.DataBits = Convert.ToInt32(DataBit);

            sport.PortName = match.Value;

            // A parity string outside these four, such as "Mark", leaves the port's previous
            // Parity in place.
            if (parity == "Even")
                sport.Parity = System.IO.Ports.Parity.Even;
            else if (parity == "None")
                sport.Parity = System.IO.Ports.Parity.None;
            else if (parity == "Odd")
                sport.Parity = System.IO.Ports.Parity.Odd;
            else if (parity == "Space")
                sport.Parity = System.IO.Ports.Parity.Space;

            // The reopen after a burn passes "1" or "2", the combos pass the names.
            if (StopBit == "None")
                sport.StopBits = System.IO.Ports.StopBits.None;
            else if (StopBit == "One" || StopBit == "1")
                sport.StopBits = System.IO.Ports.StopBits.One;
            else if (StopBit == "OnePointFive")
                sport.StopBits = System.IO.Ports.StopBits.OnePointFive;
            else if (StopBit == "Two" || StopBit == "2")
                sport.StopBits = System.IO.Ports.StopBits.Two;
            // DataReceived is raised as soon as one byte is waiting, so a row can arrive in
            // pieces; the handlers return early when GetDataRow yields null.
            sport.ReceivedBytesThreshold = 1;
            // 修改后再打开串口
            try
            {
                // Open errors, such as a port already in use or missing, are logged to the Wi-Fi
                // box and reported as false.
                sport.Open();
                return true;
            }
            catch (Exception ex)
            {
                AddRichTextBoxMess(rtbDataAccept_setwifi, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Closes sport if it is open. A null or already closed port returns true, and so does a
        /// port whose IsOpen or Close threw, because the inner catch absorbs any such exception.
        /// </summary>
        private bool Func_CloseCom(SerialPort sport)
        {
            try
            {
                try
                {
                    if (sport != null && sport.IsOpen)
                    {
                        sport.Close();
                    }
                }
                catch { }
                return true;
            }
            catch (IOException ex)
            {
                AddRichTextBoxMess(rtbDataAccept_setwifi, ex.Message);
                return false;
            }
            catch (System.ObjectDisposedException)
            { }
            return false;
        }
    }
}

/*
 * Gives the main form its Wi-Fi settings submit and its serial debugging assistant. The Wi-Fi
 * handler checks the heartbeat and login packet text, can fetch an account number through
 * VifyUserName, saves every field with ChangeConfiguration, then starts or stops
 * CommandFormat.Instance. The assistant opens serialPort_tiaoshi only after closing every other
 * port the form and its panels own. It shows received bytes as hex or text, can echo them back and
 * can save them to rolling log files. Sending happens once, in a loop on tAutoSendMsg, or from a
 * file on tSendData. Open/close sets flagComConnected, which every send path reads, and the
 * checkbox handlers set flags that the receive handler and the send threads read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Configuration;
using System.Net.Sockets;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

using System.Security.Cryptography;
using SerialDebug;
using CustomSeries;

namespace BriteVan
{
    public partial class mainForm : Form
    {
        #region wificonfig

        /// <summary>
        /// The button caption is the state. The start caption checks, saves and starts, and any
        /// other caption restores the form and closes. A failed check returns before anything is
        /// saved, so the caption stays at start.
        /// </summary>
        private void btnSubmit_wifi_Click(object sender, EventArgs e)
        {
            if (btnSubmit_wifi.Text.Trim().Equals(language.btnSetCmdStart))
            {
                WifiHeartContext = tbHeartpackagecontext_wifi.Text.Trim();
                // When the hex box is unchecked the box holds plain text, which is passed through
                // byteToHexStr. When it is checked the text is kept as typed but must pass
                // isCheckChar.
                if (checkBoxWifiHearPackHex.Checked == false)
                {
                    WifiHeartContext = byteToHexStr(WifiHeartContext);
                }
                else
                {
                    if (!isCheckChar(WifiHeartContext))
                    {
                        MessageBox.Show("Hex数据格式不对。");
                        return;
                    }
                }
                WifiLoginPckContext = tbWifiLoginPckContext.Text.Trim();
                if (checkBoxWifiLoginPckHex.Checked == false)
                {
                    WifiLoginPckContext = byteToHexStr(WifiLoginPckContext);
                }
                else
                {
                    if (!isCheckChar(WifiLoginPckContext))
                    {
                        MessageBox.Show("Hex数据格式不对。");
                        return;
                    }
                }
                if (checkBoxAutoGenerateWifiBB.Checked)//自动生成
                {
                    string Password= tbBasicsAccountBBPassword_wifi.Text.Trim();
                    if (string.IsNullOrEmpty(Password))
                        tbBasicsAccountBBPassword_wifi.Text = "12345678";
                    RegisterResult result = VifyUserName.GetRegister("paraburn", tbBasicsAccountBBPassword_wifi.Text);
                    if(result==null || result.REA != 0)
                    {
                        MessageBox.Show("自动申请BB号失败");
                        return;
                    }
                    tbBasicsAccountBB_wifi.Text = result.NUI;
                }
               
                 // InitWifiCommand runs before the settings are saved, with the cached
                 // ischeckBoxWifiHuanhang flag.
                 InitWifiCommand(ischeckBoxWifiHuanhang);
                 ChangeConfiguration("tbTargetAddress_wifi", tbTargetAddress_wifi.Text.Trim());
                 ChangeConfiguration("tbTargetPort_wifi", tbTargetPort_wifi.Text.Trim());
                 ChangeConfiguration("comboBox_WorkModel_wifi", comboBox_WorkModel_wifi_Selected.ToString());
                 ChangeConfiguration("comboBox_wifiWorkmodel_wifi", comboBox_wifiWorkmodel_wifi_SelectedIndex.ToString());
                 ChangeConfiguration("comboBox_SocketWorkModel_wifi", comboBox_SocketWorkModel_wifi_SelectedIndex.ToString());

                 ChangeConfiguration("textBox_heartpackagetime_wifi", textBox_heartpackagetime_wifi.Text.Trim());
                 ChangeConfiguration("comboBox_heartpackageonoff_wifi", comboBox_heartpackageonoff_wifi_SelectedIndex.ToString());
                 ChangeConfiguration("tbHeartpackagecontext_wifi", tbHeartpackagecontext_wifi.Text.Trim());

                 ChangeConfiguration("comboBox_seriesbaserate_wifi", comboBox_seriesbaserate_wifi_SelectedIndex.ToString());

                ChangeConfiguration("tbSeriesSendDataIntervalTime_wifi", tbSeriesSendDataIntervalTime_wifi.Text.Trim());
                 ChangeConfiguration("tbSeriesSendDataLength_wifi", tbSeriesSendDataLength_wifi.Text.Trim());
                 ChangeConfiguration("tbBasicsAccountBB_wifi", tbBasicsAccountBB_wifi.Text.Trim());
                 ChangeConfiguration("tbBasicsAccountBBPassword_wifi", tbBasicsAccountBBPassword_wifi.Text.Trim());
                 ChangeConfiguration("tbTargetAccountBB_wifi", tbTargetAccountBB_wifi.Text.Trim());
                 ChangeConfiguration("tbStationSSID_wifi", tbStationSSID_wifi.Text.Trim());
                 ChangeConfiguration("tbStationSSIDPassword_wifi", tbStationSSIDPassword_wifi.Text.Trim());
                 ChangeConfiguration("tbSoftAPSSID_wifi", tbSoftAPSSID_wifi.Text.Trim());
                 ChangeConfiguration("tbSoftAPSSIDPassword_wifi", tbSoftAPSSIDPassword_wifi.Text.Trim());
                 ChangeConfiguration("comboBox_setckwifi", comboBox_setckwifi_SelectedIndex.ToString());

                comboBox_seriesbaserate_wifi_Selected = comboBox_seriesbaserate_wifi.Text.Trim();
 
                // Locking the group box while CommandFormat runs keeps the saved settings and the
                // running commands in step.
                SetButtonText(btnSubmit_wifi,language.btnSetCmdStop);
                groupBox_setwifi.Enabled = false;
                CommandFormat.Instance.Start();
            }
            else
            {
                // Putting the caption back to start means the next click takes the
                // validate-and-start branch again.
                SetButtonText(btnSubmit_wifi,language.btnSetCmdStart);
                cbGroupBoxEnable(groupBox_setwifi, true);
                CommandFormat.Instance.Close();
            }  
        }
  
        #endregion
        #region Custom Series

        /// <summary>
        /// Frees every other port before the custom series panel takes one. This covers the form's
        /// four ports and each panel's port. frmFileSend may not exist yet, which is why the call
        /// is null-conditional.
        /// </summary>
        private void InitCustomSeries()
        {
            closeotherserialPort(serialPort, buttonOpen);
            closeotherserialPort(serialPort_lan, buttonOpen_lan);          
            closeotherserialPort(serialPort_wifi, buttonOpen_setwifi);
            closeotherserialPort(serialPort_tiaoshi, button_zs_openseriesport); 
            loraParamSet1.closeotherserialPort();
            ucsharoru1.closeotherserialPort();
            customMQTTSet1.closeotherserialPort();
            uc2G4GConfig1.closeotherserialPort();
            ucother1.closeotherserialPort();
            frmFileSend?.closeotherserialPort();
            ucshoaroown1.closeotherserialPort();
        }

        #endregion
        #region 发送数据函数

        /// <summary>
        /// Clicks toggle on the caption. Other ports are closed in both branches, so only
        /// serialPort_tiaoshi can stay open. Setting FILE_NAME to null makes the next savedata call
        /// start a new log file named with the current LogStr. Any exception is swallowed without a
        /// message.
        /// </summary>
        private void button_zs_openseriesport_Click(object sender, EventArgs e)
        {
            try
            {
                FILE_NAME = null;
                LogStr = tbLogName.Text.Trim();
                ucsharoru1.closeotherserialPort();
                closeotherserialPort(serialPort, buttonOpen);
                closeotherserialPort(serialPort_lan, buttonOpen_lan);
                closeotherserialPort(serialPort_wifi, buttonOpen_setwifi);
                customSeries1.closeotherserialPort();
                uc2G4GConfig1.closeotherserialPort();
                loraParamSet1.closeotherserialPort();
                customMQTTSet1.closeotherserialPort();
                frmFileSend?.closeotherserialPort();
                ucshoaroown1.closeotherserialPort();
                ucother1.closeotherserialPort();
                if (button_zs_openseriesport.Text.Trim().Equals(language.buttonOpen))
                {
                    // Any empty port setting stops here with a message, and the port is left
                    // untouched.
                    if ((comboBox_zs_chuankouhao.Text == "") || (comboBox_zs_botelv.Text == "") || (comboBox_zs_jiaoyanwei.Text == "") || (comboBox_zs_databit.Text == "") || (comboBox_zs_stopbit.Text == ""))
                    {
                        MessageBox.Show(language.seriesconfiginfo);
                        return;
                    }
                    // flagComConnected is what the one-shot send, StartSendFile and the auto-send
                    // loop check before writing.
                    flagComConnected = Func_ConnectCom(serialPort_tiaoshi,comboBox_zs_chuankouhao.Text, comboBox_zs_botelv.Text, comboBox_zs_databit.Text, comboBox_zs_stopbit.Text, comboBox_zs_jiaoyanwei.Text);
                    if (flagComConnected)
                    {
                        button_zs_openseriesport.Text = language.buttonClose;
                    }
                    else
                    {
                        MessageBox.Show(language.serialportstatusfail);
                    }
                }
                else
                {
                    // Whatever Func_CloseCom returns, the port is treated as disconnected from
                    // here on.
                    if (Func_CloseCom(serialPort_tiaoshi))
                    {
                        flagComConnected = false;
                    }
                    else
                    {
                        flagComConnected = false;
                    }
                    SetButtonText(button_zs_openseriesport,language.buttonOpen);
                    btn_zs_datasend.Text = "发  送";
                    // Stops the auto-send loop, because a closed port would only make it exit
                    // through its own checks.
                    if (tAutoSendMsg != null && tAutoSendMsg.IsAlive)
                    {
                        tAutoSendMsg.Abort();
                    }
                }
            }
            catch
            {

            }
        }
        #endregion


        #region 返回函数

        /// <summary>
        /// Resetting zs_acceptdatabytes also restarts the count that savedata compares with
        /// savefilesize, so the next log-file rollover comes later.
        /// </summary>
        private void btn_zs_cleardataacceptarea_Click(object sender, EventArgs e)
        {
            ClearRichTextBoxMess(richTextBox_zs_dataacceptarea, "");
            zs_acceptdatabytes = 0;
            cbUpdateLab(lab_zs_acceptareacount, zs_acceptdatabytes.ToString());
        }

        /// <summary>
        /// Clears only the send box and the sent counter. The history and the received area are
        /// kept.
        /// </summary>
        private void btn_zs_dataclear_Click(object sender, EventArgs e)
        {
            zs_fasongdatabytescount = 0;
            cbUpdateLab(lab_zs_datasendarea, zs_fasongdatabytescount.ToString());
            textBox_zs_senddataarea.Text = "";
        }

        /// <summary>
        /// Runs on the port's event thread, not the UI thread, so screen updates go through
        /// cbUpdateLab and the rich-text helpers. While receiving is stopped the bytes are not
        /// read, so they stay in the port's input buffer until the next event after receiving
        /// resumes.
        /// </summary>
        private void serialPortwifi_tiaoshi_DataReceived(object obj, SerialDataReceivedEventArgs e)
        {
            try
            {
                if (zs_stopacceptdata)
                {
                    return;
                }
                if (zs_showtime)
                {
                    // With timestamps on, the 25 ms pause lets more bytes of a burst arrive before
                    // BytesToRead is read, so the burst shows under one stamp.
                    Thread.Sleep(25);
                }
                int n = serialPort_tiaoshi.BytesToRead;
                // Events can fire with nothing left to read. Returning here avoids a zero-length
                // read.
                if (n < 1) return;
                if (isZsAcceptdataShowHex)
                {
                    byte[] buf = new byte[n];
                    // 接收发送过来的数据
                    int count = serialPort_tiaoshi.Read(buf, 0, buf.Length);
                    if (count > 0)
                    {
                        zs_acceptdatabytes += count;
                        cbUpdateLab(lab_zs_acceptareacount, zs_acceptdatabytes.ToString());
                        string timestr = "";
                        //显示收到数据
                        if (zs_showtime)
                        {
                            long curTime = Environment.TickCount;
                            // A stamp is added only when interval_time is positive and more than
                            // that many milliseconds have passed since the last stamp. Example:
                            // with interval 100 and LastTime 5000, a read at 5150 gets a stamp and
                            // sets LastTime to 5150, but a read at 5200 (50 later) does not.
                            if (curTime - LastTime > interval_time && interval_time > 0)
                            {
                                timestr = String.Format("\n[{0}]\t", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"));
                                LastTime = curTime;
                            }
                        }

                        // Read may return fewer bytes than BytesToRead reported, so only the first
                        // count bytes are copied for display, echo and counting.
                        byte[] tempbyte = new byte[count];
                        for (int i = 0; i < count; i++)
                        {
                            tempbyte[i] = buf[i];
                        }
                        string temp = timestr + getByteToHexString(tempbyte);
                        AddRichTextBoxMess(richTextBox_zs_dataacceptarea, temp);
                        // Echo mode writes the same bytes straight back and counts them as sent.
                        if (zs_autoreply)
                        {
                            serialPort_tiaoshi.Write(tempbyte, 0, tempbyte.Length);
                            zs_fasongdatabytescount += count;
                            cbUpdateLab(lab_zs_datasendarea, zs_fasongdatabytescount.ToString());                                     
                        }
                        // The saved line is the displayed hex text, including any timestamp
                        // prefix.
                        if (is_zs_acceptdataautosave)
                        {
                            savedata(temp);
                        }
                    }
                }
                else
                {
                    //定义变量
                    string timestr = "";
                    //创建字节数组
                    byte[] readBuffer = new byte[n];
                    // 接收发送过来的数据
                    int count = serialPort_tiaoshi.Read(readBuffer, 0, readBuffer.Length);
                    if (count > 0)
                    {
                        //显示收到数据
                        if (zs_showtime)
                        {
                            long curTime = Environment.TickCount;
                            // Same stamp rule as the hex branch.
                            if (curTime - LastTime > interval_time && interval_time > 0)
                            {
                                timestr = String.Format("\n[{0}]\t", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"));
                                LastTime = curTime;
                            }
                        }
                        //转换数据格式   
                        string temp = Encoding.Default.GetString(readBuffer, 0, count);
                        // In text mode bytes are counted only when the decoded string is
                        // non-empty. The hex branch counts every read.
                        if (!string.IsNullOrEmpty(temp))
                        {
                            zs_acceptdatabytes += count;
                            cbUpdateLab(lab_zs_acceptareacount, zs_acceptdatabytes.ToString());
                            //显示接收信息
                            string shownText = timestr + temp;
                            AppendRichTextBoxText(richTextBox_zs_dataacceptarea, shownText);
                            if (zs_autoreply)
                            {
                                // Echo writes the raw received bytes, not the decoded text.
                                serialPort_tiaoshi.Write(readBuffer, 0, count);
                                zs_fasongdatabytescount += count;
                                cbUpdateLab(lab_zs_datasendarea, zs_fasongdatabytescount.ToString());
                            }
                            if (is_zs_acceptdataautosave)
                            {
                                savedata(shownText);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void checkBox_zs_autoreply_CheckedChanged(object sender, EventArgs e)
        {
            zs_autoreply = checkBox_zs_autoreply.Checked;
        }

        /// <summary>
        /// When called off the UI thread it re-invokes itself on the control's thread with the same
        /// arguments, then appends. Scrolling to the caret keeps the newest data in view.
        /// Exceptions are ignored, so a control that has been disposed during shutdown does not
        /// throw.
        /// </summary>
        private void AppendRichTextBoxText(RichTextBox rtb, string mess)
        {
            try
            {
                if (rtb.InvokeRequired)
                {
                    rtb.Invoke(new CallBackRichTextBox(this.AppendRichTextBoxText), rtb, mess);
                }
                else
                {
                    rtb.AppendText(mess);
                    rtb.ScrollToCaret();
                }
            }
            catch (Exception)
            {
            }
        }
        private void checkBox_showdatatime_CheckedChanged(object sender, EventArgs e)
        {
            zs_showtime = checkBox_showdatatime.Checked;
        }

        private void checkBox_stopacceptdata_CheckedChanged(object sender, EventArgs e)
        {
            zs_stopacceptdata = checkBox_stopacceptdata.Checked;
        }


        /// <summary>
        /// Each byte becomes two upper-case hex digits and a space. For example, {0x01, 0xAB} gives
        /// "01 AB ".
        /// </summary>
        private string getByteToHexString(byte[] bytes)  //将byte按字节转换成16进制字符串
        {
            StringBuilder builder = new StringBuilder("");
            for (int index = 0; index < bytes.Length; index++)
            {
                builder.Append(bytes[index].ToString("X2").ToUpper() + ' ');
            }
            return builder.ToString();
        }
        /// <summary>
        /// Joins the whole array with no separators. For example, {0x01, 0xAB} gives "01AB".
        /// </summary>
        private string getByteToHexString(byte[] bytes, int length)  //将byte按字节转换成16进制字符串
        {
            StringBuilder builder = new StringBuilder("");
            for (int index = 0; index < bytes.Length; index++)
            {
                builder.Append(bytes[index].ToString("X2").ToUpper());
            }
            return builder.ToString();
        }

        /// <summary>
        /// Parses pairs of hex digits with no separators. "0A1B" gives {0x0A, 0x1B}. An odd length
        /// such as "0A 1B" (five characters) returns null. A pair Convert.ToByte rejects, or a null
        /// text, also ends in null through the catch. Callers treat null as a format error.
        /// </summary>
        private byte[] getStringToBytes(string text)
        {
            try
            {
                List<byte> buffer = new List<byte>();
                if (text.Length % 2 != 0) { return null; }
                for (int i = 0; i < text.Length; i += 2)
                {
                    string ch = text.Substring(i, 2);
                    buffer.Add(System.Convert.ToByte(ch, 16));
                }
                return buffer.ToArray();
            }
            catch { return null; }
        }

        private void checkBox_zs_accpetdatahexshow_CheckedChanged(object sender, EventArgs e)
        {
            isZsAcceptdataShowHex = checkBox_zs_accpetdatahexshow.Checked;
        }
        #endregion
        #region mainform发送函数定义

        /// <summary>
        /// Auto send and file send exclude each other. Checking auto unchecks and disables file
        /// send and the open-file button. Unchecking auto re-enables only the file checkbox, and
        /// the open-file button comes back when file send is checked.
        /// </summary>
        private void cb_zs_autosenddata_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_zs_autosenddata.Checked)
            {
                checkBox_zs_sendfile.Enabled = false;
                checkBox_zs_sendfile.Checked = false;
                btnZhuShouOpenFile.Enabled = false;
            }
            else
            {
                checkBox_zs_sendfile.Enabled = true;
            }
        }
        //自动发送数据
        private bool autosendzhushoudata()//自动发送数据
        {
            try
            {
                // Returns true only when auto send is checked, the interval parses to a positive
                // number, and the loop thread is running or has been started. A live thread is
                // reused rather than doubled. A non-numeric interval makes int.Parse throw, so the
                // user gets a message and false. The unchecked branch stops the loop.
                if (cb_zs_autosenddata.Checked)
                {
                    // timer_autosend_Tick sleeps this many milliseconds after each send. For
                    // example, "500" resends about every 500 ms plus the write time.
                    autoSendInterval = int.Parse(tb_zs_autosendatainterval.Text.Trim());
                    if (autoSendInterval <= 0)
                    {
                        return false;
                    }
                    if (tAutoSendMsg == null || !tAutoSendMsg.IsAlive)
                    {
                        // A background thread does not keep the process alive when the form
                        // closes.
                        tAutoSendMsg = new Thread(this.timer_autosend_Tick);
                        tAutoSendMsg.IsBackground = true;
                        tAutoSendMsg.Start();
                    }
                    return true;
                }
                else
                {
                    if (tAutoSendMsg != null && tAutoSendMsg.IsAlive)
                    {
                        tAutoSendMsg.Abort();
                    }
                }
            }
            catch
            {
                MessageBox.Show("自动发送间隔格式不对。");
            }
            return false;
        }


 
        private void cb_zs_sendhexshowdata_CheckedChanged(object sender, EventArgs e)
        {
            zs_sendhexshowdata = cb_zs_sendhexshowdata.Checked;
        }

        /// <summary>
        /// The caption drives a small state machine. Stop ends the auto loop. Pause and continue
        /// flip isPauseSendFile, which SendFile polls, and toggle the caption between them. Only
        /// the plain send caption reaches the code that sends.
        /// </summary>
        private void btn_zs_datasend_Click(object sender, EventArgs e)
        {
            if (btn_zs_datasend.Text.Equals("停止发送"))//结束发送
            {
                if (tAutoSendMsg != null && tAutoSendMsg.IsAlive)
                {
                    tAutoSendMsg.Abort();
                }
                btn_zs_datasend.Text = "发  送";
                return;
            }
            else if (btn_zs_datasend.Text.Equals("暂停发送"))//暂停发送
            {
                isPauseSendFile = true;
                btn_zs_datasend.Text = "继续发送";
                return;
            }
            else if (btn_zs_datasend.Text.Equals("继续发送"))//继续发送
            {
                isPauseSendFile = false;             
                btn_zs_datasend.Text = "暂停发送";
                return;
            }
            string sendstr = textBox_zs_senddataarea.Text;
            // The empty check comes before mode selection. In file mode the box holds the chosen
            // path, so a file must be picked first.
            if (sendstr == "")
            {
                if (tAutoSendMsg != null && tAutoSendMsg.IsAlive)
                {
                    tAutoSendMsg.Abort();
                }
                MessageBox.Show("不能发送空数据");
          
            }
            else
            {
                 // Auto send wins over file send, and file send wins over a one-shot send.
                 if (cb_zs_autosenddata.Checked)//自动发送
                {
                    if (autosendzhushoudata())
                    {
                        btn_zs_datasend.Text = "停止发送";
                    }                  
                }
                else  if (checkBox_zs_sendfile.Checked)//文件发送
                {
                    if (StartSendFile())
                    {
                        btn_zs_datasend.Text = "暂停发送";
                        isPauseSendFile = false;
                    }
                }
                else
                {
                    // Only texts not already in the list are added. The dropdown keeps at most 10
                    // entries by dropping the oldest, and the whole listhistoy is rewritten as
                    // UTF-8 to sendhistory.txt in the current directory.
                    if (comboBox_zhushou_historydata.Items.IndexOf(sendstr) < 0)//不存在重复项
                    {
                        comboBox_zhushou_historydata.Items.Add(textBox_zs_senddataarea.Text);//加入下拉框
                        listhistoy.Add(textBox_zs_senddataarea.Text);
                        if (comboBox_zhushou_historydata.Items.Count > 10)//不大于10条记录
                        {
                            comboBox_zhushou_historydata.Items.RemoveAt(0);
                        }
                        File.WriteAllLines("sendhistory.txt", listhistoy.ToArray(), System.Text.Encoding.UTF8);//保留到文件中
                    }
                    // The one-shot path checks flagComConnected. The write below also checks
                    // IsOpen.
                    if (!flagComConnected)
                    {
                        if (tAutoSendMsg != null && tAutoSendMsg.IsAlive)
                        {
                            tAutoSendMsg.Abort();
                        }
                        btn_zs_datasend.Text = "发  送";                      
                        MessageBox.Show("串口没有打开，不能发送空数据");
                    }
                    else
                    {                
                        try
                        {
                            // In hex mode CR and LF are added as hex text before parsing. For
                            // example, "4142" with both boxes checked becomes "41420D0A", which
                            // gives {0x41, 0x42, 0x0D, 0x0A}.
                            if (zs_sendhexshowdata)
                            {
                                if (checkBox_zs_jiahuiche.Checked)
                                {
                                    sendstr += "0D";
                                }
                                if (checkBox_zsjiahuanhang.Checked)
                                {
                                    sendstr += "0A";
                                }
                                byte[] sendBytes = getStringToBytes(sendstr);
                                if (sendBytes == null)
                                {
                                    if (tAutoSendMsg != null && tAutoSendMsg.IsAlive)
                                    {
                                        tAutoSendMsg.Abort();
                                    }
                                    MessageBox.Show("十六进制数据格式不对，不能发送空数据");
                                    return;
                                }
                                if (serialPort_tiaoshi.IsOpen)
                                {
                                    serialPort_tiaoshi.Write(sendBytes, 0, sendBytes.Length);
                                    zs_fasongdatabytescount += sendBytes.Length;
                                    cbUpdateLab(lab_zs_datasendarea, zs_fasongdatabytescount.ToString());
                                }
                            }
                            else//字符串格式发送
                            {
                                if (checkBox_zs_jiahuiche.Checked)
                                {
                                    sendstr += "\r";
                                }
                                if (checkBox_zsjiahuanhang.Checked)
                                {
                                    sendstr += "\n";
                                }
                                // ASCII encoding replaces any non-ASCII character with '?', so
                                // text mode sends only 7-bit characters.
                                byte[] sendBytes = System.Text.Encoding.ASCII.GetBytes(sendstr);
                                if (serialPort_tiaoshi.IsOpen)
                                {
                                    serialPort_tiaoshi.Write(sendBytes, 0, sendBytes.Length);
                                    zs_fasongdatabytescount += sendBytes.Length;
                                    cbUpdateLab(lab_zs_datasendarea, zs_fasongdatabytescount.ToString());
                                }
                            }
                        }
                        catch
                        {
                            // Any exception from the write is treated as a lost port: the auto
                            // loop stops and the caption goes back to send.
                            if (tAutoSendMsg != null && tAutoSendMsg.IsAlive)
                            {
                                tAutoSendMsg.Abort();
                            }
                            btn_zs_datasend.Text = "发  送";
                            MessageBox.Show("串口已经断开，不能发送空数据");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called from the receive handler. The lock serializes the counter updates and file
        /// writes. _tempfilesize counts characters, while the rollover check uses received bytes.
        /// </summary>
        private void savedata(string content)
        {
            try
            {
                lock (_lock)
                {
                    _tempfilesize += content.Length;
                    // A new file starts when there is none yet or when received bytes exceed the
                    // savefilesize setting. The name joins savelogfold, LogStr, a millisecond
                    // timestamp and log_index. A missing or non-numeric setting makes long.Parse
                    // throw, and the catch then drops the line.
                    if (FILE_NAME == null || zs_acceptdatabytes > long.Parse(ConfigurationManager.AppSettings["savefilesize"]))//超过设定大小另存1个文件
                    {
                        FILE_NAME = Path.Combine(savelogfold, LogStr + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + log_index + ".txt");
                        log_index++;
                        zs_acceptdatabytes = 0;
                        ClearRichTextBoxMess(richTextBox_zs_dataacceptarea, "");
                        _tempfilesize = 0;
                    }
                    // The display is cleared each time one hundredth of savefilesize in characters
                    // has been saved. For example, with 1000000 it clears every 10000 characters,
                    // while the file keeps everything.
                    if (_tempfilesize > long.Parse(ConfigurationManager.AppSettings["savefilesize"]) / 100)//超过设定大小的1%清空内容
                    {
                        ClearRichTextBoxMess(richTextBox_zs_dataacceptarea, "");
                        _tempfilesize = 0;
                    }
                    StreamWriter wfile;
                    // The file is opened and closed on every call, so each line is on disk before
                    // the lock is released.
                    if (File.Exists(FILE_NAME))
                    {
                        wfile = File.AppendText(FILE_NAME);
                    }
                    else
                    {
                        wfile = File.CreateText(FILE_NAME);
                    }
                    wfile.WriteLine(content);
                    wfile.Close();
                }
            }
            catch
            {
            }
        }
        #endregion
        #region 自动发送数据线程函数

        /// <summary>
        /// Loop run on tAutoSendMsg: resends the send box text every autoSendInterval ms until the
        /// port closes, the text empties, hex fails to parse, or a write throws; each of these
        /// resets the button caption.
        /// </summary>
        private void timer_autosend_Tick()
        {
            while (true)
            {
                try
                {
                    // The connection flag and the port are checked again on each pass, so closing
                    // the port ends the loop at its next iteration.
                    if (!flagComConnected)
                    {
                        SetButtonText(btn_zs_datasend,"发  送");
                        return;
                    }
                    if (serialPort_tiaoshi == null || !serialPort_tiaoshi.IsOpen)
                    {
                        SetButtonText(btn_zs_datasend,"发  送");

                        return;
                    }
                    // The text is read on every pass, so edits in the send box take effect on the
                    // next send.
                    string sendstr = textBox_zs_senddataarea.Text;
                    if (sendstr == "")
                    {
                        SetButtonText(btn_zs_datasend,"发  送");
                        return;
                    }
                    if (zs_sendhexshowdata)
                    {
                        // This uses the cached ischeckBox_ flags, not the checkboxes the one-shot
                        // send reads. The hex and CR/LF rules are otherwise the same.
                        if (ischeckBox_zs_jiahuiche)
                        {
                            sendstr += "0D";
                        }
                        if (ischeckBox_zsjiahuanhang)
                        {
                            sendstr += "0A";
                        }
                        byte[] sendBytes = getStringToBytes(sendstr);
                        if (sendBytes == null)
                        {
                            SetButtonText(btn_zs_datasend,"发  送");
                            return;
                        }
                        if (serialPort_tiaoshi.IsOpen)
                        {
                            runsenddata(sendBytes);
                        }
                    }
                    else
                    {
                        if (ischeckBox_zs_jiahuiche)
                        {
                            sendstr += "\r";
                        }
                        if (ischeckBox_zsjiahuanhang)
                        {
                            sendstr += "\n";
                        }
                        byte[] sendBytes = System.Text.Encoding.ASCII.GetBytes(sendstr);
                        if (serialPort_tiaoshi.IsOpen)
                        {
                            runsenddata(sendBytes);
                        }
                    }
                }
                catch
                {
                    SetButtonText(btn_zs_datasend,"发  送");
                    return;
                }
                // autoSendInterval is read again on every pass, after the send.
                Thread.Sleep(autoSendInterval);
            }
        }

        /// <summary>
        /// Takes object and casts it to byte[]. A closed port or a failed write stops the auto loop
        /// and resets the caption, and each successful write adds to the sent counter.
        /// </summary>
        private void runsenddata(Object obj)
        {
            try
            {
                byte[] sendBytes = (byte[])obj;
                if (!serialPort_tiaoshi.IsOpen)
                {
                    if (tAutoSendMsg != null && tAutoSendMsg.IsAlive)
                    {
                        tAutoSendMsg.Abort();
                    }
                    SetButtonText(btn_zs_datasend,"发  送");
                    return;
                }
                serialPort_tiaoshi.Write(sendBytes, 0, sendBytes.Length);
                zs_fasongdatabytescount += sendBytes.Length;
                cbUpdateLab(lab_zs_datasendarea, zs_fasongdatabytescount.ToString());
            }
            catch
            {
                if (tAutoSendMsg != null && tAutoSendMsg.IsAlive)
                {
                    tAutoSendMsg.Abort();
                }
                SetButtonText(btn_zs_datasend,"发  送"); 
            }
        }


        #endregion
        /// <summary>
        /// Each link label opens a fixed web page with the system's default handler through
        /// Process.Start.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(@"http://www.vendor.example/bbs/forum.php?mod=viewthread&tid=139298&extra=page%3D1");
        }
        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(@"https://shop.example/item.htm?id=538971493801");
        }
        private void linkLabel3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(@"http://www.vendor.example/bbs/forum.php?mod=viewthread&tid=143688&extra=page%3D1");
        }
        private void linkLabel4_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(@"https://shop.example/item.htm?id=540015699013");
        }
        private void linkLabel5_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(@"http://www.vendor.example/bbs/forum.php?mod=viewthread&tid=143660&extra=page%3D1");
        }

        private void linkLabel6_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(@"https://shop.example/item.htm?id=538972185654");
        }
        private void linkLabel7_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(@"https://shop.example/item.htm?id=523112115844");
        }

        private void linkLabel8_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(@"http://www.vendor.example/bbs/forum.php?mod=forumdisplay&fid=187");
        }

        private void linkLabel9_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(@"https://shop.example/item.htm?id=40304415885");
        }
        private void linkLabel10_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(@"https://shop.example/item.htm?id=540919095748");
        }

        private void checkBox_zs_acceptdataautosave_CheckedChanged(object sender, EventArgs e)
        {
            is_zs_acceptdataautosave = checkBox_zs_acceptdataautosave.Checked;
        }

        /// <summary>
        /// Saves whatever the receive area shows now as plain text, separate from the autosave log.
        /// </summary>
        private void btnZhushouSaveAcceptData_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "txt文件(*.txt)|*.txt";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                richTextBox_zs_dataacceptarea.SaveFile(sfd.FileName, RichTextBoxStreamType.PlainText);
            }
        }

        /// <summary>
        /// The path goes into the send box as well as zhushoufilePath, which lets the empty-text
        /// check in the send button pass for file mode.
        /// </summary>
        private void btnZhuShouOpenFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "打开文件";
            ofd.Filter = "|*.txt|All files (*.*)|*.*";
            ofd.InitialDirectory = Application.StartupPath;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                textBox_zs_senddataarea.Text = ofd.FileName;
                zhushoufilePath = textBox_zs_senddataarea.Text;
            }
        }
        //文件发送
        private void checkBox_zs_sendfile_CheckedChanged(object sender, EventArgs e)
        {
            // isSendFileRunning is also the loop condition in SendFile's byte mode, so unchecking
            // the box during a send ends it after the current chunk. The interval box shows only
            // in command mode, and groupBox3 is hidden while file send is on.
            isSendFileRunning = checkBox_zs_sendfile.Checked;
            if (isSendFileRunning)
            {
                btnZhuShouOpenFile.Enabled = true;
                labFileInterval.Visible =IsSendFileCommand;
                tbFileInterval.Visible = IsSendFileCommand;
            }
            else
            {
                btnZhuShouOpenFile.Enabled = false;
                labFileInterval.Visible = false;
                tbFileInterval.Visible = false;
            }
            cbSendCommand.Visible = isSendFileRunning;
            isPauseSendFile = false;
            groupBox3.Visible = !checkBox_zs_sendfile.Checked;
        }


        private bool StartSendFile()//文件发送
        {
            try
            {
                // Needs an open connection. It unchecks auto send, stops its thread and starts
                // SendFile on tSendData, which is a foreground thread because IsBackground is not
                // set.
                if (checkBox_zs_sendfile.Checked)
                {
                    if (!flagComConnected)
                    {
                        if (tAutoSendMsg != null && tAutoSendMsg.IsAlive)
                        {
                            tAutoSendMsg.Abort();
                        }                      
                        MessageBox.Show("串口没有打开，不能发送空数据");
                        return false;
                    }
                    cb_zs_autosenddata.Checked = false;
                    // The interval must parse to at least 1 even though only command mode uses it.
                    // A non-numeric value makes int.Parse throw, which ends in false.
                    SendFileCommandInterval = int.Parse(tbFileInterval.Text.Trim());
                    if (SendFileCommandInterval < 1)
                    {
                        return false;
                    }
                    if (tAutoSendMsg != null && tAutoSendMsg.IsAlive)
                    {
                        tAutoSendMsg.Abort();
                    }
                    tSendData = new Thread(this.SendFile);
                    tSendData.Start();
                    return true; 
                }
            }
            catch
            {
            }
            return false;
        }

        //发送文件
        private void SendFile()
        {
            //每次发送的字节数
            int n = 1100;
            //定义缓冲区
            byte[] buffer = new byte[n];
            FileStream fs = null;
            try
            {
                // A missing file returns here. The finally block still clears the running flag and
                // resets the caption.
                if (!File.Exists(zhushoufilePath))
                {
                    MessageBox.Show("文件路径不对或文件不存在");
                    return;
                }
                // Command mode sends each non-empty line, trimmed, with CRLF added, as a string.
                // It then waits the interval in seconds whether or not the port was open; for
                // example, 2 means 2000 ms between lines. Pause is not checked in this mode.
                if(IsSendFileCommand)
                {
                    //读取文件内容
                    string[] allStrLine = File.ReadAllLines(zhushoufilePath);
                    foreach (string str in allStrLine)
                    {
                        if (string.IsNullOrEmpty(str))
                        {
                            continue;
                        }
                        if (serialPort_tiaoshi.IsOpen)
                        {
                            // The sent counter adds the string's length in characters.
                            string tempstr = string.Format("{0}\r\n", str.Trim());
                            serialPort_tiaoshi.Write(tempstr);
                            zs_fasongdatabytescount += tempstr.Length;
                            cbUpdateLab(lab_zs_datasendarea, zs_fasongdatabytescount.ToString());
                        }
                        //延时函数
                        Thread.Sleep(SendFileCommandInterval*1000);
                    }
                }
                else
                {
                  // 获取文件大小实例
                  fs = new FileStream(zhushoufilePath, FileMode.Open, FileAccess.Read);
                  //变量初始化
                  long sendCount = fs.Length;
                  int sentBytes = 0;
                  isSendFileRunning = true;

                  //如果发送的字节数大于等于发送的总数，则完毕
                  do
                  {
                    // Pause waits in 20 ms steps without reading, so the position in the file is
                    // kept.
                    while(isPauseSendFile)
                    {
                        Thread.Sleep(20);
                    }
                    //如果缓冲区字节数小于900（每次发送的字节数为1100）
                    if (serialPort_tiaoshi.BytesToWrite < 900)
                    {
                        //读取文件
                        int r = fs.Read(buffer, 0, n);
                        if (serialPort_tiaoshi.IsOpen)
                        {
                            //文件已经读取的字节数
                            sentBytes += r;
                            //发送文件流
                            serialPort_tiaoshi.Write(buffer, 0, r);
                            zs_fasongdatabytescount += r;
                            cbUpdateLab(lab_zs_datasendarea, zs_fasongdatabytescount.ToString());
                            //清除buffer内容，防止重复发送
                            Array.Clear(buffer, 0, buffer.Length);
                        }
                    }
                  } while (sentBytes < sendCount && isSendFileRunning);
                }
                // Reached after either mode finishes, including a byte-mode stop through the
                // checkbox.
                MessageBox.Show("发送文件完毕");
            }
            catch (Exception)
            {
                MessageBox.Show("发送文件失败");
            }
            finally
            {
                // Runs on every exit, so the running flag, the caption and the file stream are
                // always reset.
                isSendFileRunning = false;
                SetButtonText(btn_zs_datasend,"发   送");
                if (fs != null)
                {
                    fs.Dispose();
                }
            }
        }

        private void comboBoxCom_lan_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
    }
}

/*
 * Builds parameter set and query frames for a device on a serial port and sends them from a
 * background thread, logging each step into a RichTextBox. The caller first calls Init with the
 * line ending, port and log box, which also empties the command list. It then adds commands and
 * calls Start to push SETPARA frames, or SendSelectCommands to query each parameter with GETPARA.
 * Only one worker thread is kept: Start does nothing while one runs, SendSelectCommands aborts it
 * first, and Close aborts it. CurCmdFmt, CurResult, CurError and eType are public state set before
 * each send, describing the reply the current step expects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;

namespace CustomSeries
{
    public class CommandFormat
    {
        private delegate void CallBackRichTextBox(RichTextBox rtb, string mess);

        public CommandFormatItem CurCmdFmt { get; set; }

        public string CurResult { get; set; }

        public string CurError { get; set; }

        public bool IsFinished { get; set; }

        private static CommandFormat _instance;
        private static readonly object _lock = new object();
        /// <summary>
        /// Says whether the current step is a set (eSend) or a query (eSelect); it is set before
        /// each batch or query.
        /// </summary>
        public CommandType eType = CommandType.eSend;
        /// <summary>
        /// Single worker slot shared by Run and RunSelectComands.
        /// </summary>
        System.Threading.Thread tTask = null;
        /// <summary>
        /// Init clears this list and the AddCommand variants append to it, skipping items that
        /// would send nothing.
        /// </summary>
        public List<CommandFormatItem> commands = new List<CommandFormatItem>();


        public static CommandFormat Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                        {
                            _instance = new CommandFormat();
                        }
                    }

                }
                return _instance;
            }
        }

        private CommandFormat()
        {
        }

        /// <summary>
        /// Packs the commands into as few frames as possible. Each item is "number,text;" and a
        /// frame takes items while their combined length stays under 200 characters. Example: with
        /// 195 characters pending, a 10-character item gives 205, so the 195 go out as one frame
        /// and the item starts the next. An item that does not fit and is longer than 150 goes out
        /// alone after pending data is flushed, so no empty frame is produced.
        /// </summary>
        public string[] getSendCommandResult()
        {
            List<string> listResult = new List<string>();
            CommandFormatItem[] curCommands = this.commands.ToArray();
            string SendData = "";
            foreach (CommandFormatItem cmd in curCommands)
            {
                // Blank text is dropped unless the item is marked IsNull; then its number is sent
                // with the text as it is.
                if (string.IsNullOrEmpty(cmd.Text.Trim()))
                {
                    if (!cmd.IsNull)
                    {
                        continue;
                    }
                }

                string item = string.Format("{0},{1};", cmd.Number, cmd.Text);
                if ((SendData.Length + item.Length) < 200)
                {
                    SendData += item;
                }
                else
                {
                    if (item.Length > 150)
                    {
                        if (SendData.Length > 0)
                        {
                            listResult.Add(string.Format("BBF+SETPARA:{0}END\r", SendData));
                            SendData = "";
                        }
                        // Frames built here always end with CR, not with the line ending given to
                        // Init.
                        listResult.Add(string.Format("BBF+SETPARA:{0}END\r", item));
                    }
                    else
                    {
                        listResult.Add(string.Format("BBF+SETPARA:{0}END\r", SendData));
                        SendData = item;
                    }
                }

            }
            if (SendData.Length > 0)
            {
                listResult.Add(string.Format("BBF+SETPARA:{0}END\r", SendData));
            }

            return listResult.ToArray();
        }

        /// <summary>
        /// Queries one command at a time: set the expected reply, send GETPARA, wait 1 s, then log
        /// a failure if the item's IsSuccess is still false. The first failed send stops the loop.
        /// Any exception, including an abort, ends the thread without a message.
        /// </summary>
        private void RunSelectComands()
        {
            try
            {
                for (int i = 0; i < this.commands.Count; i++)
                {
                    this.CurCmdFmt = commands[i];
                    if (this.CurCmdFmt == null)
                    {
                        continue;
                    }
                    // Expected reply for this item, e.g. "+Para:3,abc" followed by NewLine for
                    // number 3 and text abc.
                    this.CurResult = this.CurCmdFmt.ReturnResult;
                    this.CurError = "";
                    this.eType = CommandType.eSelect;
                    if (!SendMessage(this.SP, this.rtbShowLog, this.CurCmdFmt.SelectCommand))
                    {
                        break;
                    }

                    System.Threading.Thread.Sleep(1000);

                    if (!this.CurCmdFmt.IsSuccess)
                    {
                        this.AddRichTextBoxMess(this.rtbShowLog, "查询--> 返回结果--〉失败");
                    }
                    System.Threading.Thread.Sleep(200);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Aborts any running worker, including a set run started by Start, before starting the
        /// query pass.
        /// </summary>
        public void SendSelectCommands()
        {
            if (this.tTask != null && this.tTask.IsAlive)
            {
                this.tTask.Abort();
            }
            this.AddRichTextBoxMess(this.rtbShowLog, "开始检查命令");
            this.tTask = new System.Threading.Thread(new System.Threading.ThreadStart(this.RunSelectComands));
            this.tTask.Start();
        }

        /// <summary>
        /// Sends all set frames, spaced 1 second apart, then waits 4 seconds. IsFinished stays true
        /// only when the last frame is sent, so the loop rebuilds and resends everything if any
        /// write fails. With no commands at all, IsFinished stays false and the
        /// loop repeats forever.
        /// </summary>
        private void Run()
        {
            System.Threading.Thread.Sleep(1000);
            this.CurCmdFmt = null;
            while (true)
            {
                try
                {
                    // A set batch expects these fixed replies instead of a per-item result.
                    this.CurResult = "+SETPARA:OK";
                    this.CurError = "+SETPARA:ERROR";
                    this.eType = CommandType.eSend;
                    // Frames are rebuilt on each retry, so commands added in the meantime are
                    // included.
                    string[] PostCommands = this.getSendCommandResult();

                    this.IsFinished = false;
                    for (int i = 0; i < PostCommands.Length; i++)
                    {
                        if (i == PostCommands.Length - 1)
                        {
                            this.IsFinished = true;
                        }

                        if (!SendMessage(this.SP, this.rtbShowLog, PostCommands[i]))
                        {
                            this.IsFinished = false;
                            break;
                        }

                        System.Threading.Thread.Sleep(1000);
                    }

                    System.Threading.Thread.Sleep(4000);

                    if (this.IsFinished)
                    {
                        return;
                    }
                }
                catch
                {
                    // Any exception, such as an abort from Close, ends the worker without
                    // retrying.
                    return;
                }
            }
        }

        /// <summary>
        /// Does nothing while any worker, set or query, is alive.
        /// </summary>
        public void Start()
        {
            if ((this.tTask == null) || !this.tTask.IsAlive)
            {
                this.tTask = new System.Threading.Thread(new System.Threading.ThreadStart(this.Run));
                this.tTask.Start();
            }
        }

        public void Close()
        {
            if ((this.tTask != null) && this.tTask.IsAlive)
            {
                this.tTask.Abort();
            }
        }

        /// <summary>
        /// Must run before the Add methods: each item copies the current newLine when it is
        /// created, and this call empties the command list and the log.
        /// </summary>
        public void Init(string _newline, SerialPort _sp, RichTextBox _rtblog)
        {
            this.newLine = _newline;
            this.SP = _sp;
            this.rtbShowLog = _rtblog;
            this.CurCmdFmt = null;
            this.ClearRichTextBoxMess(this.rtbShowLog, "");
            this.commands.Clear();
        }

        #region 帮助指令

        /// <summary>
        /// Off the UI thread it appends through Invoke, so the worker waits until the UI thread has
        /// written the line. Any failure, including a null box, is ignored.
        /// </summary>
        private void AddRichTextBoxMess(RichTextBox rtb, string mess)
        {
            try
            {
                if (rtb.InvokeRequired)
                {
                    rtb.Invoke(new CallBackRichTextBox(AddRichTextBoxMess), rtb, mess);
                }
                else
                {
                    rtb.AppendText(mess + "\n");
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returns at once for a null box; otherwise clears it on the UI thread.
        /// </summary>
        private void ClearRichTextBoxMess(RichTextBox rtb, string mess)
        {
            try
            {
                if (rtb == null)
                    return;
                if (rtb.InvokeRequired)
                {
                    rtb.Invoke(new CallBackRichTextBox(ClearRichTextBoxMess), rtb, mess);
                }
                else
                {
                    rtb.Clear();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returns true only when Write finished without throwing. A null or empty command returns
        /// false without logging; a closed or null port and a failed write return false after
        /// logging.
        /// </summary>
        private bool SendMessage(SerialPort sport, RichTextBox rtb, string cmd)
        {
            if (null == cmd)
            {
                return false;
            }

            if (string.IsNullOrEmpty(cmd))
            {
                return false;
            }

            if (sport != null && sport.IsOpen)
            {
                try
                {
                    AddRichTextBoxMess(rtb, "发送命令：" + cmd);
                    sport.Write(cmd);
                    AddRichTextBoxMess(rtb, "成功发送：" + cmd);
                    return true;
                }
                catch (Exception)
                {
                    AddRichTextBoxMess(rtb, "发送命令：" + cmd + "失败");
                }
            }
            else
            {
                AddRichTextBoxMess(rtb, "串口已经断开，不能发送命令");
            }

            return false;
        }

        #endregion

        #region 参数

        private string newLine { get; set; }

        public System.IO.Ports.SerialPort SP { get; set; }

        public System.Windows.Forms.RichTextBox rtbShowLog { get; set; }

        #endregion

        public void AddCommand(int _number, string _text, bool _isNull)
        {
            // Blank text without _isNull gives an empty SendCommand, so such an item is not
            // stored.
            CommandFormatItem cmdItem = new CommandFormatItem(_number, _text) { NewLine = this.newLine, IsNull = _isNull, HexString = null };
            if (string.IsNullOrEmpty(cmdItem.SendCommand))
            {
                return;
            }

            this.commands.Add(cmdItem);
        }
        
        public void AddCommand(int _number, string _text)
        {
            // IsNull stays false, so blank text is always dropped here.
            CommandFormatItem cmdItem = new CommandFormatItem(_number, _text) { NewLine = this.newLine, HexString = null };
            if (string.IsNullOrEmpty(cmdItem.SendCommand))
            {
                return;
            }

            this.commands.Add(cmdItem);
        }


        /// <summary>
        /// Each byte becomes two lowercase hex digits, e.g. bytes 0x0A and 0xFF give "0aff".
        /// </summary>
        private string getByteToHexString(byte[] bytes)//byte数组转十六进制String
        {
            StringBuilder sb = new StringBuilder("");
            for (int i = 0; i < bytes.Length; i++)
            {
                sb.Append(bytes[i].ToString("x2"));

            }
            return sb.ToString();
        }


        public void AddCommandHex(int _number, string _text, bool IsHex)
        {
            if (string.IsNullOrEmpty(_text))
                return;
            // The text is also stored as HexString, so the expected query reply takes the 0x form.
            CommandFormatItem cmdItem = new CommandFormatItem(_number, _text) { NewLine = this.newLine, HexString = _text };
            if (string.IsNullOrEmpty(cmdItem.SendCommand))
            {
                return;
            }

            this.commands.Add(cmdItem);
        }

    }


    /// <summary>
    /// One numbered parameter and the three protocol strings built from it, each ending with
    /// NewLine.
    /// </summary>
    public class CommandFormatItem
    {
        public string NewLine = "\r";
        public bool IsNull = false;

        /// <summary>
        /// Starts false; RunSelectComands reads it after each query's 1 s wait.
        /// </summary>
        public bool IsSuccess = false;
        
        public CommandFormatItem(int _number, string _text)
        {
            this.Number = _number;
            this.Text = _text;
        }

        public int Number { get; set; }

        public string Text { get; set; }

        public string HexString { get; set; }

        /// <summary>
        /// Example: number 3, text abc, NewLine CR gives "BBF+SETPARA:3,abc;END" plus CR. Blank
        /// text gives an empty string unless IsNull is set.
        /// </summary>
        public string SendCommand
        {
            get
            {
                if (string.IsNullOrEmpty(this.Text.Trim()))
                {
                    if (!this.IsNull)
                    {
                        return "";
                    }
                }
                return string.Format("BBF+SETPARA:{0},{1};END{2}", this.Number, this.Text, this.NewLine);
            }
        }

        public string SelectCommand
        {
            get
            {
                // Number 3 gives "BBF+GETPARA=3" plus NewLine.
                return string.Format("BBF+GETPARA={0}{1}", this.Number, this.NewLine);
            }
        }

        public string ReturnResult
        {
            get
            {
                // With HexString set, the value is written as 0x followed by HexString, e.g.
                // "+Para:3,0x" plus HexString; otherwise the plain Text is used.
                if (!string.IsNullOrEmpty(this.HexString))
                {
                    return string.Format("+Para:{0},0x{1}{2}", this.Number, this.HexString, this.NewLine);
                }
                return string.Format("+Para:{0},{1}{2}", this.Number, this.Text, this.NewLine);
                

            }
        }
    }
}

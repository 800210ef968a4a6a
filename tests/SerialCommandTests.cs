/*
 * Drives the shared CommandFormat and AnalysisVirComData singletons and the GetCurrentCommand
 * control against a SerialDevice opened as COM7. Each test then checks the frames the device read,
 * the answers it wrote back and the parameters it holds. Tests that use CommandFormat call Init
 * with a port and a log before adding commands, and call Close when done, because the same
 * instance carries over between tests. Answers are read back through
 * AnalysisVirComData.GetDataRow. WaitFor and LogSays poll until the other side has caught up.
 */
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CustomSeries;
using Xunit;

namespace Tests
{
    /// <summary>CustomSeries' serial jobs, through a port opened on the device stand-in.</summary>
    public class SerialCommandTests
    {
        const string BB = "1234567890ABCDEF";

        static bool LogSays(RichTextBox log, string text)
        {
            // Polls up to 100 times, 50 ms apart (about 5 s), because the log line can appear
            // after the call that causes it has returned. A final check decides the result, so
            // text arriving during the last sleep still counts.
            for (int i = 0; i < 100 && !log.Text.Contains(text); i++) Thread.Sleep(50);
            return log.Text.Contains(text);
        }

        [Fact]
        public void StartSetsEveryParameterInBatchesUnder200Characters()
        {
            string host = new string('h', 100), pwd = new string('p', 90), hex = new string('4', 160);
            CommandFormat cf = CommandFormat.Instance;
            using (var dev = new SerialDevice("COM7"))
            using (SerialPort sp = dev.Open())
            {
                // The frames in dev.Received end in the "\r" given here, as the expected GETPARA
                // frames in the next test show.
                cf.Init("\r", sp, new RichTextBox());
                cf.AddCommand(1, host);
                cf.AddCommand(2, "8080");
                cf.AddCommand(16, pwd);
                // Because this value is blank and not marked IsNull, parameter 21 must not reach
                // the device; the held dictionary below leaves it out.
                cf.AddCommand(21, "");          // blank: left out
                cf.AddCommand(22, "", true);    // blank but IsNull: sent empty
                cf.AddCommandHex(52, hex, true); // over 150 characters: a frame of its own
                cf.AddCommand(15, BB);
                // Taken before Start so the exact frame strings can be compared with what the
                // device read.
                string[] frames = cf.getSendCommandResult();
                try
                {
                    cf.Start();
                    // The device writes one answer per frame, so equal counts mean every frame has
                    // been answered.
                    Assert.True(dev.WaitFor(() => dev.Answers.Count == frames.Length));
                }
                finally
                {
                    // Closed in finally so a failed wait does not leave the shared instance
                    // running into the next test.
                    cf.Close();
                }
                // Split on ':' and ',' gives the text after the first separator, the first
                // parameter number of each frame. The expected 1, 16, 52, 15 means four frames.
                // The 100-character host and port 8080 share one frame. The 90-character password
                // starts another. The 160-character hex value stands alone, and 15 follows it.
                Assert.Equal(new[] { "1", "16", "52", "15" }, frames.Select(f => f.Split(':', ',')[1])); // first parameter of each frame
                Assert.Equal(frames, dev.Received);
                Assert.All(dev.Answers, a => Assert.Equal("+SETPARA:OK\r\n", a));
                // Holds every added parameter except the blank 21; 22 is present with an empty
                // value because it was added with IsNull.
                var held = new Dictionary<int, string> { { 1, host }, { 2, "8080" }, { 16, pwd }, { 22, "" }, { 52, hex }, { 15, BB } };
                Assert.Equal(held.OrderBy(p => p.Key), dev.Params.OrderBy(p => p.Key));
            }
        }

        [Fact]
        public void SelectCommandsQueryEachParameterAndTheAnswersHoldTheExpectedResult()
        {
            CommandFormat cf = CommandFormat.Instance;
            // Clears rows left in the shared reader by earlier tests so GetDataRow returns only
            // this test's two answers.
            AnalysisVirComData.Instance.Clear();
            // The device starts out holding parameters 1 and 52, so both queries get a value back.
            using (var dev = new SerialDevice("COM7", "1=host", "52=414243"))
            using (SerialPort sp = dev.Open())
            {
                cf.Init("\r", sp, new RichTextBox());
                cf.AddCommand(1, "host");
                cf.AddCommandHex(52, "414243", true);
                try
                {
                    cf.SendSelectCommands();
                    Assert.True(dev.WaitFor(() => dev.Answers.Count == 2));
                }
                finally
                {
                    cf.Close();
                }
                // One GETPARA query per added command, in the order added; the values passed to
                // AddCommand are not sent.
                Assert.Equal(new[] { "BBF+GETPARA=1\r", "BBF+GETPARA=52\r" }, dev.Received);
                string[] rows = AnalysisVirComData.Instance.GetDataRow(sp);
                Assert.Equal(2, rows.Length);
                for (int i = 0; i < 2; i++)
                {
                    // Row i must contain the ReturnResult of command i, so answers and commands
                    // line up by position.
                    Assert.Contains(cf.commands[i].ReturnResult, rows[i]);
                }
            }
        }

        [Fact]
        public void SendingOnAClosedPortIsLogged()
        {
            var log = new RichTextBox();
            // The SerialPort is never opened, which is the closed-port case this test needs.
            CommandFormat.Instance.Init("\r", new SerialPort("COM7"), log);
            CommandFormat.Instance.AddCommand(1, "host");
            CommandFormat.Instance.SendSelectCommands();
            Assert.True(LogSays(log, "串口已经断开，不能发送命令"));
            CommandFormat.Instance.Close();
        }

        [Fact]
        public void GetDataRowReturnsWholeLinesOnlyAndJoinsALineSplitOverTwoReads()
        {
            AnalysisVirComData rows = AnalysisVirComData.Instance;
            rows.Clear();
            // Kept so the real buffer can be restored in finally after the shortened one below.
            byte[] buffers = rows.Buffers;
            using (var dev = new SerialDevice("COM7", "15=" + BB, "16=pw123456"))
            using (SerialPort sp = dev.Open())
            {
                sp.Write("BBF+GETPARA=15\r");
                Assert.True(dev.WaitFor(() => dev.Answers.Count == 1));
                // The answer "+Para:15," (9 characters) plus the 16-character value plus CR is 26
                // bytes, so the first read ends at CR and leaves LF for the next.
                rows.Buffers = new byte[26]; // a read stops at the answer's CR, its LF comes with the next
                try
                {
                    // Without its LF the line is incomplete, so no row is returned yet.
                    Assert.Empty(rows.GetDataRow(sp));
                    // The next read brings the LF, and the held part is joined with it into one
                    // whole line.
                    Assert.Equal(new[] { "+Para:15," + BB + "\r\n" }, rows.GetDataRow(sp));
                }
                finally
                {
                    rows.Buffers = buffers;
                }
                // Both queries go out in one write, so both answers can arrive in a single read
                // and must come back as two rows.
                sp.Write("BBF+GETPARA=15\rBBF+GETPARA=16\r"); // two answers in one read
                Assert.True(dev.WaitFor(() => dev.Answers.Count == 3));
                Assert.Equal(new[] { "+Para:15," + BB + "\r\n", "+Para:16,pw123456\r\n" }, rows.GetDataRow(sp));
            }
        }

        [Fact]
        public void GetCurrentCommandButtonsQueryTheDeviceAndShowItsAnswer()
        {
            AnalysisVirComData.Instance.Clear();
            using (var dev = new SerialDevice("COM7", "15=" + BB, "16=pw123456", "17=FEDCBA0987654321"))
            using (SerialPort sp = dev.Open())
            using (var ctl = new GetCurrentCommand { GetIndex = "15", PassIndex = "16", RemoteIndex = "17" })
            {
                // Button handlers write straight to the opened port.
                ctl.SendCommand = sp.Write;
                var clicks = new[]
                {
                    new[] { "btnGetDeviceBB_Click", "本设备BB号是" + BB },
                    new[] { "btnGetDevicePassword_Click", "本设备密码是pw123456" },
                    new[] { "btnGetTragetBB_Click", "透传目标BB号是FEDCBA0987654321" },
                };
                for (int i = 0; i < clicks.Length; i++)
                {
                    // The private click handler is called by reflection with null sender and args.
                    typeof(GetCurrentCommand).GetMethod(clicks[i][0], BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ctl, new object[] { null, null });
                    // Answers accumulate over the loop, so after click i the device has written i
                    // + 1 of them.
                    Assert.True(dev.WaitFor(() => dev.Answers.Count == i + 1));
                    // Each whole line is handed to Receiver, which the test expects to update
                    // labStatus.
                    foreach (string d in AnalysisVirComData.Instance.GetDataRow(sp))
                    {
                        ctl.Receiver(d);
                    }
                    // TrimEnd keeps trailing whitespace in the label out of the comparison.
                    Assert.Equal(clicks[i][1], ctl.Controls["labStatus"].Text.TrimEnd());
                }
                Assert.Equal(new[] { "BBF+GETPARA=15\r", "BBF+GETPARA=16\r", "BBF+GETPARA=17\r" }, dev.Received);
                // "+Para:9," is 8 characters against 9 for "+Para:15,", so Receiver must match the
                // prefix of the current GetIndex and not a fixed width.
                ctl.GetIndex = "9"; // a one-digit number's prefix is a character shorter
                ctl.Receiver("+Para:9," + BB + "\r\n");
                Assert.Equal("本设备BB号是" + BB, ctl.Controls["labStatus"].Text.TrimEnd());
            }
        }
    }
}

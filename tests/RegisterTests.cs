using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Biomedical;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts the device-cloud stand-in on a free loopback port and points the running program's
    /// appSettings (DeviceCloudHost / DeviceCloudPort) at it.
    /// </summary>
    public class DeviceCloudFixture : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port; the constructor reads back the one actually
        /// bound.
        /// </summary>
        public TcpListener Server = DeviceCloudServer.Program.Start(0);

        public DeviceCloudFixture()
        {
            PointAt(((IPEndPoint)Server.LocalEndpoint).Port);
        }

        /// <summary>
        /// Static, so a test can point the settings elsewhere and back without a fixture instance.
        /// </summary>
        public static void PointAt(int port)
        {
            TestSettings.Set("DeviceCloudHost", "127.0.0.1");
            TestSettings.Set("DeviceCloudPort", port.ToString());
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    public class RegisterTests : IClassFixture<DeviceCloudFixture>
    {
        /// <summary>
        /// Unlike BriteVanTests, public members are not included here: only non-public instance
        /// ones.
        /// </summary>
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Instance;
        DeviceCloudFixture fixture;

        public RegisterTests(DeviceCloudFixture f)
        {
            fixture = f;
        }

        /// <summary>
        /// Fills the dialog, clicks 提交 and returns the text of the message box it shows (on this
        /// thread or on the client's reader thread); a watcher thread closes the box so nothing blocks.
        /// </summary>
        static string Submit(register dlg, string name, string psw, string cpsw)
        {
            ((TextBox)typeof(register).GetField("tbNiceName", Any).GetValue(dlg)).Text = name;
            ((TextBox)typeof(register).GetField("tbPassword", Any).GetValue(dlg)).Text = psw;
            ((TextBox)typeof(register).GetField("tbConfirmPwd", Any).GetValue(dlg)).Text = cpsw;
            string text = null;
            // The watcher tries every 100 ms for at most 100 rounds, about 10 seconds. It treats
            // any open form with a msgbox_text field as a box and stops once text is set.
            Thread watcher = new Thread(() =>
            {
                for (int i = 0; i < 100 && text == null; i++)
                {
                    Thread.Sleep(100);
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        FieldInfo msg = f.GetType().GetField("msgbox_text", Any);
                        if (msg == null) continue;
                        text = (string)msg.GetValue(f);
                        // BeginInvoke runs Close on the box's own thread, because the watcher is
                        // not the thread that owns it.
                        f.BeginInvoke((Action)f.Close);
                    }
                }
            });
            watcher.Start();
            // If the box is shown on this thread, Invoke blocks until the watcher closes it.
            typeof(register).GetMethod("btnRegister_Click", Any).Invoke(dlg, new object[] { null, EventArgs.Empty });
            // Join waits until the watcher has found a box or given up, so a box shown on the
            // client's reader thread is also caught.
            watcher.Join();
            return text;
        }

        [Fact]
        public void RegisterGetsANewBBNumberEachTime()
        {
            using (register dlg = new register())
            {
                object client = typeof(register).GetField("client", Any).GetValue(dlg);
                string[] got = new string[2];
                for (int i = 0; i < 2; i++)
                {
                    got[i] = Submit(dlg, "tom", "secret1", "secret1");
                    // as a user, click again once the box is gone and the client's reader has ended
                    ((Thread)client.GetType().GetField("tClientAcceptData", Any).GetValue(client))?.Join(5000);
                }
                Assert.Matches(@"^申请的BB号为:\d{16}$", got[0]);
                Assert.Matches(@"^申请的BB号为:\d{16}$", got[1]);
                // Two registrations in a row must get two different 16-digit numbers.
                Assert.NotEqual(got[0], got[1]);
            }
        }

        [Theory]
        [InlineData("", "secret1", "secret1", "用户的昵称为空")]
        [InlineData("tom", "", "", "密码为空")]
        [InlineData("tom", "abcde", "abcde", "密码不能少于6位")]
        [InlineData("tom", "secret1", "secret2", "输入密码和确认密码不一致")]
        public void RegisterChecksItsInput(string name, string psw, string cpsw, string message)
        {
            using (register dlg = new register())
                Assert.Equal(message, Submit(dlg, name, psw, cpsw));
        }

        [Fact]
        public void RegisterWithoutServerSaysNoNetwork()
        {
            // Binding port 0 and stopping at once yields a port with nothing listening, so the
            // connection is refused.
            TcpListener idle = new TcpListener(IPAddress.Loopback, 0);
            idle.Start();
            int port = ((IPEndPoint)idle.LocalEndpoint).Port;
            idle.Stop();
            DeviceCloudFixture.PointAt(port);
            try
            {
                using (register dlg = new register())
                    Assert.Equal("没有网络，连接失败", Submit(dlg, "tom", "secret1", "secret1"));
            }
            finally
            {
                // Restored in finally, so the other tests in this class still reach the fixture's
                // server.
                DeviceCloudFixture.PointAt(((IPEndPoint)fixture.Server.LocalEndpoint).Port);
            }
        }

        [Fact]
        public void CancelClosesTheDialog()
        {
            register dlg = new register();
            dlg.Show();
            typeof(register).GetMethod("btnCanncel_Click", Any).Invoke(dlg, new object[] { null, EventArgs.Empty });
            // Closing a form shown modelessly disposes it, so IsDisposed shows that the cancel
            // handler closed the dialog.
            Assert.True(dlg.IsDisposed);
        }
    }
}

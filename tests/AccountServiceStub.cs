using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    // Runs the account-service stand-in (stubs/account_service.py) on a free loopback port and points
    // VifyUserName at it through "serverip" in this test host's configuration. Use as a class fixture.
    public sealed class AccountServiceStub : IDisposable
    {
        readonly Process process;
        public string Address { get; private set; }

        public AccountServiceStub()
        {
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "account_service.py");
            process = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" 0")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            // First line: "listening on 127.0.0.1:<port>", written once the socket accepts.
            string line = process.StandardOutput.ReadLine() ?? "";
            Address = line.Substring(line.LastIndexOf(' ') + 1);
            SetServer(Address);
        }

        // Points VifyUserName at the given host:port.
        public static void SetServer(string address)
        {
            TestSettings.Set("serverip", address);
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }
}

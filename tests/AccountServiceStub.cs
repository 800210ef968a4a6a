using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;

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

        // Writes "serverip" into this process's configuration file, as the program's own settings are
        // written, and makes the next ConfigurationManager.AppSettings read it. Mono's RefreshSection
        // does nothing, so its cached configuration ("cfg" of the "configSystem") is dropped too.
        public static void SetServer(string address)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings.Remove("serverip");
            config.AppSettings.Settings.Add("serverip", address);
            config.Save();
            ConfigurationManager.RefreshSection("appSettings");
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null);
            system?.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(system, null);
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// Test helper: runs the serial-device stand-in stubs/serial_device.py (copied beside the
    /// tests) on a pseudo-terminal linked as <c>port</c> in the working directory, and stops it
    /// and removes the link on Dispose. Opening the port needs stubs/ptyioctl.c preloaded in the
    /// test host: the test build compiles it beside the tests and sets LD_PRELOAD in the
    /// RunSettings it hands to dotnet test (tests/Tests.csproj).
    /// <code>
    /// using (var dev = new SerialDevice("COM7", "15=1234567890ABCDEF"))  // n=value: held from the start
    /// using (var sp = dev.Open())                                         // SerialPort open on it, 2 s timeouts
    /// {
    ///     sp.Write("BBF+GETPARA=15\r");
    ///     Assert.True(dev.WaitFor(() => dev.Answers.Count == 1));        // then sp holds the whole answer
    /// }
    /// </code>
    /// Received: frames read, with their CR/LF; Answers: lines written back, with CR LF;
    /// Params: the values held. Read them under WaitFor (or lock the device).
    /// </summary>
    public sealed class SerialDevice : IDisposable
    {
        public readonly string PortName;
        public readonly List<string> Received = new List<string>();
        public readonly List<string> Answers = new List<string>();
        public readonly Dictionary<int, string> Params = new Dictionary<int, string>();
        readonly string link;
        readonly Process process;
        readonly ManualResetEvent ready = new ManualResetEvent(false);

        public SerialDevice(string port, params string[] paras)
        {
            PortName = port;
            link = Path.Combine(Directory.GetCurrentDirectory(), port);
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "serial_device.py");
            var psi = new ProcessStartInfo("python3", "\"" + script + "\" " + port + " " + string.Join(" ", paras))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = Directory.GetCurrentDirectory()
            };
            process = Process.Start(psi);
            new Thread(ReadOutput) { IsBackground = true }.Start();
            if (!ready.WaitOne(10000))
            {
                Dispose();
                throw new InvalidOperationException("serial_device.py did not start");
            }
        }

        void ReadOutput()
        {
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null)
            {
                string text = line.Length > 2 ? line.Substring(2).Replace("\\r", "\r").Replace("\\n", "\n") : "";
                lock (this)
                {
                    if (line.StartsWith("ready")) ready.Set();
                    else if (line.StartsWith("< ")) Received.Add(text);
                    else if (line.StartsWith("> ")) Answers.Add(text);
                    else if (line.StartsWith("= ")) Params[int.Parse(text.Split(',')[0])] = text.Substring(text.IndexOf(',') + 1);
                }
            }
        }

        public SerialPort Open()
        {
            var sp = new SerialPort(PortName, 9600) { ReadTimeout = 2000, WriteTimeout = 2000 };
            sp.Open();
            return sp;
        }

        /// <summary>Polls cond (under the device's lock) until it holds or timeout ms pass.</summary>
        public bool WaitFor(Func<bool> cond, int timeout = 15000)
        {
            for (var sw = Stopwatch.StartNew(); sw.ElapsedMilliseconds < timeout; Thread.Sleep(50))
            {
                lock (this)
                {
                    if (cond()) return true;
                }
            }
            return false;
        }

        public void Dispose()
        {
            try { process.Kill(); process.WaitForExit(2000); } catch (InvalidOperationException) { }
            File.Delete(link);
        }
    }
}

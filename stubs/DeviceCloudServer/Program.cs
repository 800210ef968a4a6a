// A stand-in for the device-cloud TCP server, so the Biomedical register dialog can be tried on
// this machine. It listens on 127.0.0.1 (port from the first argument, default 20000; 0 picks a
// free one), reads frames as CaltaVioProtocolPackage writes them and answers OpForeverRegister
// (PO 12, body CaltaVioApplyRegisterAccount) with a PO 12 frame whose body is a
// CaltaVioReturnRegisterResult: RAE 0 and a new 16-digit id from CaltaVioSynListUserid.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Biomedical;

namespace DeviceCloudServer
{
    public class Program
    {
        static CaltaVioSynListUserid ids = new CaltaVioSynListUserid("0", "0");

        static void Main(string[] args)
        {
            TcpListener server = Start(args.Length > 0 ? int.Parse(args[0]) : 20000);
            Console.WriteLine("设备云替身服务 " + server.LocalEndpoint);
            Thread.Sleep(Timeout.Infinite);
        }

        public static TcpListener Start(int port)
        {
            TcpListener server = new TcpListener(IPAddress.Loopback, port);
            server.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = server.AcceptTcpClient();
                        new Thread(() => Serve(client)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
            return server;
        }

        static void Serve(TcpClient client)
        {
            using (client)
            {
                CaltaVioProtocolPackage pack = new CaltaVioProtocolPackage();
                NetworkStream stream = client.GetStream();
                byte[] remain = new byte[0], buffer = new byte[1024];
                int n;
                try
                {
                    while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        byte[] bytes = new byte[remain.Length + n];
                        remain.CopyTo(bytes, 0);
                        Array.Copy(buffer, 0, bytes, remain.Length, n);
                        for (remain = pack.SetAnalyzeMessagePackage(bytes); pack.isAnalyzeSuccess; remain = pack.SetAnalyzeMessagePackage(remain))
                            Answer(pack, stream);
                    }
                }
                catch (IOException) { }
            }
        }

        static void Answer(CaltaVioProtocolPackage pack, NetworkStream stream)
        {
            CaltaVioApplyRegisterAccount apply = new CaltaVioApplyRegisterAccount();
            if (pack.PO != ProtocolOperator.OpForeverRegister || !apply.SetAnalyzeMessagePackage(pack.PD)) return;
            CaltaVioReturnRegisterResult res = new CaltaVioReturnRegisterResult();
            res.RAE = 0;
            res.NUI = ids.read(true);
            Console.WriteLine("注册 " + apply.NA + " -> " + res.NUI);
            CaltaVioProtocolPackage answer = new CaltaVioProtocolPackage();
            answer.PO = ProtocolOperator.OpForeverRegister;
            answer.PD = res.getAnalyzeMessagePackage();
            byte[] frame = answer.getAnalyzeMessagePackage();
            stream.Write(frame, 0, frame.Length);
        }
    }
}

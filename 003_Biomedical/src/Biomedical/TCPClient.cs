/*
 * Holds one TCP connection to the device-cloud host and parses incoming bytes into protocol
 * packages on a background thread. Connect tears down any earlier socket and thread, resolves the
 * host, opens the client and starts the receive loop. Each parsed package goes to SetMessage, and
 * a disconnect or read error goes to Close with a null argument. Both callbacks are checked for
 * null on each use, so packages that arrive before SetMessage is assigned are dropped.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Net;
using System.Configuration;

namespace Biomedical
{
    class TCPClient
    {
        /// <summary>
        /// Returns the first address DNS lists for host. If the lookup throws or the list is empty,
        /// the exception message is returned instead, so the result is not always an address.
        /// </summary>
        public static string Domain2Ip(string host)
        {
            string ip="";
            try
            {
                IPHostEntry hostEntry = Dns.GetHostEntry(host);
                IPAddress[] Ips = hostEntry.AddressList;
                ip = Ips[0].ToString();
            }
            catch(Exception e)
            {
                ip = e.Message;
            }
            return ip;
        }
        int port = 20000;
        string address ="203.0.113.10";
        string hostname = "www.devicecloud.example";
        TcpClient _client;
        Thread tClientAcceptData;
        Action<TcpClient, CaltaVioProtocolPackage> _SetMessage;
        Action<object> _Close;

        public Action<TcpClient, CaltaVioProtocolPackage> SetMessage
        {
            set { _SetMessage = value; }
        }

        public Action<object> Close
        {
            set { _Close = value; }
        }

        public TcpClient Client
        {
            get
            {
                return _client;
            }
            set
            {
                _client = value;
            }
        }

        public void CloseSocket()
        {
            if (tClientAcceptData != null && tClientAcceptData.IsAlive) tClientAcceptData.Abort();
            if (_client != null && _client.Connected) _client.Close();
        }

        public bool sendmessage(byte[] bytes)
        {
            try
            {
                if (_client != null && _client.Connected)
                {
                    // Exceptions are swallowed, so false means either no connected client or a
                    // failed send.
                    _client.Client.Send(bytes, 0, bytes.Length, SocketFlags.None);
                    return true;
                }
            }
            catch { }
            return false;
        }

        public bool Connect()
        {
            try
            {
                CloseSocket();
                string addr = Domain2Ip(ConfigurationManager.AppSettings["DeviceCloudHost"] ?? hostname);
                // A missing DeviceCloudPort setting falls back to 20000. A non-numeric value makes
                // int.Parse throw, and the catch turns that into a false result.
                Client = new TcpClient(addr, int.Parse(ConfigurationManager.AppSettings["DeviceCloudPort"] ?? port.ToString()));
                tClientAcceptData = new Thread(ClientAcceptData);
                tClientAcceptData.Start();
                return true;
            }
            catch
            {
            }
            return false;
        }

        private void ClientAcceptData()
        {
            byte[] bytes=null;
            byte[] remain=new byte[0];
            byte[] buffer = new byte[280];
            CaltaVioProtocolPackage item = new CaltaVioProtocolPackage();
            bool existData = false;
            NetworkStream stream = Client.GetStream();
            while (true)
            {
                try
                {
                    int iLength;
                    if ((iLength = stream.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        // Bytes the previous pass left unparsed are placed ahead of the new read:
                        // with 10 bytes remaining and 280 read, bytes holds 290.
                        int orgLength = remain.Length;
                        bytes = new byte[orgLength + iLength];
                        for (int i = 0; i < orgLength; i++) bytes[i] = remain[i];
                        for (int j = 0; j < iLength; j++) bytes[orgLength + j] = buffer[j];

                        existData = true;
                        // Parsing repeats until no complete package is found, and the unparsed
                        // tail stays in remain for the next read. The same item object goes to
                        // every callback, so the next parse overwrites its contents.
                        while (existData)
                        {
                            remain = item.SetAnalyzeMessagePackage(bytes);
                            bytes = remain;
                            if (!item.isAnalyzeSuccess) existData = false;
                            else
                            {
                                if (_SetMessage != null) _SetMessage(Client, item);
                            }
                        }
                    }
                    else
                    {
                        // A zero-byte Read means the peer closed the stream.
                        if (_Close != null) _Close(null);
                        break;
                    }
                }
                catch (Exception)
                {
                    if (_Close != null) _Close(null);
                    break;
                }
            }
            Client.Close();
        }
    }
}

/*
 * Exercises the Biomedical server's in-memory caches without a running server: the user-client
 * table that passes frames on to requesters, the sender, its bound accounts and a father account,
 * the request lists behind it, the id pools, the per-key record lists, the tab-separated attach
 * file and the comma-joined online user list. Each test builds its own objects; only the delete
 * test opens a real loopback socket, to show it is closed when the client is removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Biomedical;
using Xunit;

namespace Tests
{
    public class BiomedicalServerCacheTests
    {
        const string Dev = "1000000000000001", Req = "2000000000000002", Other = "2000000000000003",
            Sender = "3000000000000003", Bound = "4000000000000004", Father = "5000000000000005";

        /// <summary>
        /// Each id gets a ClientSocket whose userid is that id, so the send handler can tell which
        /// account a frame reached.
        /// </summary>
        static CaltaVioSynUserClient Clients(params string[] ids)
        {
            var c = new CaltaVioSynUserClient();
            foreach (string id in ids)
                c.add(id, new ClientSocket { userid = id });
            return c;
        }

        [Fact]
        public void ExchangeDataReachesRequestersSenderBindingsAndFui()
        {
            CaltaVioSynUserClient c = Clients(Dev, Req, Other, Sender, Bound, Father);
            var sent = new List<string>();
            c.updateReqId += (k, l) => true;
            // Records the recipient and the 16 ASCII bytes at offset 4 of each frame; the
            // assertions expect those bytes to be the recipient's own id.
            c.ExChgSendMessEvent += (skt, bytes) => { sent.Add(skt.userid + ">" + Encoding.ASCII.GetString(bytes, 4, 16)); return true; };
            c.addRequestUid(Dev, Req, Req, 7);
            c.addRequestUid(Dev, Other, Other, 8);
            c.setBindingAccountUserid(Sender, Bound);
            c.setBindingAccountUserid(Sender, Other);
            c.SetFatherActid(Sender, Father);

            // With STY 7, Req (added with 7) is reached as a requester but Other (added with 8) is
            // not; Other still gets the frame once, as Sender's second binding, after Sender and
            // Bound and before Father.
            Assert.True(c.ExchangeData(Dev, new CaltaVioProtocolPackage { PUI = Sender, PO = 45 }, 7));
            Assert.Equal(new[] { Req + ">" + Req, Sender + ">" + Sender, Bound + ">" + Bound, Other + ">" + Other, Father + ">" + Father }, sent);
            // A PUI with no client gives false.
            Assert.False(c.ExchangeData(Dev, new CaltaVioProtocolPackage { PUI = "9999999999999999" }, 7));

            // stopping one binding keeps the other; an unknown account has none to stop
            Assert.True(c.StopBindingAccountUserid(Sender, Bound));
            Assert.False(c.StopBindingAccountUserid("9999999999999999", Bound));
            sent.Clear();
            c.ExchangeData(Dev, new CaltaVioProtocolPackage { PUI = Sender, PO = 45 }, 7);
            // Bound drops out; Other, held by the other binding, still follows Sender.
            Assert.Equal(new[] { Req + ">" + Req, Sender + ">" + Sender, Other + ">" + Other, Father + ">" + Father }, sent);
        }

        [Fact]
        public void RequestListChangesRaiseUpdateReqId()
        {
            CaltaVioSynUserClient c = Clients(Dev);
            var counts = new List<int>();
            // Logs Req's STY count, or 0 once the list is empty.
            c.updateReqId += (k, l) => { counts.Add(l.Count == 0 ? 0 : l[Req].STY.Count); return true; };
            Assert.True(c.addRequestUid(Dev, Req, Req, 5));
            Assert.True(c.addRequestUid(Dev, Req, Req, 6));
            Assert.True(c.findRequestUid(Dev, Req, 6));
            Assert.False(c.findRequestUid(Dev, Req, 7));
            Assert.True(c.DelRequestUid(Dev, Req, 5));
            Assert.True(c.DelRequestUid(Dev, Req, 5)); // nothing left to remove: no event
            Assert.False(c.findRequestUid(Dev, Req, 5));
            Assert.True(c.ClearRequestUid(Dev));
            Assert.False(c.addRequestUid(Other, Req, Req, 5));
            Assert.False(c.ClearRequestUid(Other));
            // Trace: add 5 gives 1, add 6 gives 2, delete 5 gives 1, clear gives 0; finds, the
            // repeated delete and calls for Other, which has no client, add nothing.
            Assert.Equal(new[] { 1, 2, 1, 0 }, counts);
        }

        [Fact]
        public void DeleteDisconnectsAndForgetsTheClient()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var tcp = new TcpClient();
                tcp.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
                CaltaVioSynUserClient c = Clients(Req);
                c.add(Dev, new ClientSocket { socket = tcp });
                // Delete disconnects the socket and removes the entry, so Read gives null and a
                // second Delete false; Req, with no socket, still deletes.
                Assert.True(c.Delete(Dev));
                Assert.False(tcp.Client.Connected);
                Assert.Null(c.Read(Dev));
                Assert.False(c.Delete(Dev));
                Assert.True(c.Delete(Req));
            }
            finally { listener.Stop(); }
        }

        [Fact]
        public void RequestItemMatchesOnlyItsOwnUid()
        {
            var item = new RequestItem { UID = Req };
            Assert.True(item.addSty(Req, 3));
            // A repeated STY and a different uid are both refused.
            Assert.False(item.addSty(Req, 3));
            Assert.False(item.addSty(Other, 4));
            Assert.True(item.isFindSty(Req, 3));
            Assert.False(item.isFindSty(Other, 3));
            Assert.False(item.delSty(Other, 3));
            Assert.True(item.delSty(Req, 3));
            Assert.Empty(item.STY);
        }

        [Fact]
        public void UseridsComeZeroPaddedFromTheirFloorsInOrder()
        {
            var ids = new CaltaVioSynListUserid("5", "7");
            // Floors below the start give 20000000 for the true pool and 9000000000000000 for the
            // false pool, both padded to 16 digits.
            Assert.Equal("0000000020000000", ids.read(true));
            ids.Delete("0000000020000000", true);
            Assert.Equal("9000000000000000", ids.read(false));

            ids = new CaltaVioSynListUserid("20000005", "9000000000000009");
            string id = null;
            // Handed out ids are deleted; past 2000 the pool refills and the sequence goes on.
            for (int i = 0; i <= 2500; i++)
            {
                id = ids.read(true);
                ids.Delete(id, true);
            }
            // 2501 reads from floor 20000005 start at 20000006, so the last is 20002506; the false
            // pool gives one past its floor.
            Assert.Equal("0000000020002506", id);
            Assert.Equal("9000000000000010", ids.read(false));
        }

        [Fact]
        public void KeyListsStopAt500AndKeepTheLastFourRecords()
        {
            var keys = new CaltaVioSynListKey();
            Assert.Null(keys.read("k"));
            // Adding a record to a key that was never given a list throws, so the list is added
            // first.
            Assert.Throws<KeyNotFoundException>(() => keys.add("k", new byte[1]));
            keys.add("k", new List<byte[]>());
            Assert.False(keys.isHaveOfflineData("k"));
            for (int i = 0; i < 600; i++)
                keys.add("k", new[] { (byte)i });
            // 600 adds leave 500 records.
            Assert.Equal(500, keys.read("k").Count);
            Assert.True(keys.findKey("k") && keys.isHaveOfflineData("k"));
            keys.Delete("k");
            Assert.False(keys.findKey("k"));

            for (byte i = 0; i < 6; i++)
                keys.addRecentRecord("k", new[] { i });
            // Six records 0 to 5 leave only the last four, 2 to 5.
            Assert.Equal(new byte[] { 2, 3, 4, 5 }, keys.dictKeysRecentRecord["k"].ConvertAll(b => b[0]));
        }

        [Fact]
        public void AttachFileLoadsTabSeparatedLinesSkippingBlankOnes()
        {
            string file = Path.GetTempFileName();
            try
            {
                // A fifth field is ignored, empty and whitespace lines are skipped, and an empty
                // password field stays empty.
                File.WriteAllLines(file, new[] { Dev + "\tpw\t7\t30\textra", "", "  ", Req + "\t\t8\t2" });
                List<CaltaVioImmediateModelSensorRequestData> list = CaltaVioAttachGetActData.getAttachGetActSensorData(file);
                Assert.Equal(2, list.Count);
                Assert.Equal(Dev + "|pw|7|30", list[0].SUI + "|" + list[0].SUIP + "|" + list[0].STY + "|" + list[0].SI);
                Assert.Equal(Req + "||8|2", list[1].SUI + "|" + list[1].SUIP + "|" + list[1].STY + "|" + list[1].SI);
                // A bad line ends in a MessageBox, which would block the run: not taken here.
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void OnlineUserListIsJoinedAndSplitOnCommas()
        {
            var skt = new ClientSocket();
            Assert.Equal("", skt.getOnNetUser());
            skt.SetAnalyzeUserToList(Req + "," + Other);
            Assert.Equal(new[] { Req, Other }, skt.onNetUser);
            Assert.Equal(Req + "," + Other, skt.getOnNetUser());
            skt.SetAnalyzeUserToList(new ClientSocket().getOnNetUser());
            // Splitting the empty join gives no entries, not one empty one.
            Assert.Empty(skt.onNetUser);
        }
    }
}

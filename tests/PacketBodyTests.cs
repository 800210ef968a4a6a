/*
 * Round-trips each message body of the protocol. Trip serializes a filled body, parses the bytes
 * into a new instance and demands that the parsed instance rebuild the same bytes; each test then
 * reads back the fields it set. The bodies are grouped by layout: fixed fields, length-prefixed
 * text, ids with results, id lists, and message and sensor data. The last test feeds cut-short
 * input to several parsers and expects each to refuse it.
 */
using System.Collections.Generic;
using Biomedical;
using Xunit;

namespace Tests
{
    // One round trip per body layout: built bytes parse into a new instance that builds them again.
    public class PacketBodyTests
    {
        /// <summary>
        /// Two 16-digit ids used as user, device and sensor ids throughout.
        /// </summary>
        const string A = "1000000000000001", B = "2000000000000002";

        /// <summary>
        /// Comparing the rebuilt bytes catches a parser that reads a field but stores it
        /// differently; returning the parsed copy lets the caller check the fields as well.
        /// </summary>
        static T Trip<T>(T src) where T : IProtocalPackage, new()
        {
            byte[] bytes = src.getAnalyzeMessagePackage();
            T dst = new T();
            Assert.True(dst.SetAnalyzeMessagePackage(bytes));
            Assert.Equal(bytes, dst.getAnalyzeMessagePackage());
            return dst;
        }

        [Fact]
        public void FixedFieldBodies()
        {
            Assert.Equal(0x1234, Trip(new CaltaVioUpdateUserHP { HP = 0x1234 }).HP);
            Assert.Equal(0x0102, Trip(new CaltaVioReturnPackageStatus { REA = 0x0102 }).REA);
            Assert.Equal(new byte[] { 1, 2, 3 }, Trip(new CaltaVioSelectNewVersion { NVT = 9, LV = new byte[] { 1, 2, 3 } }).LV);
            var nv = Trip(new CaltaVioSeverReturnSoftwareNewVersion { REA = 1, NVT = 2, NV = new byte[] { 3, 4, 5 }, SPA = 600 });
            Assert.Equal(new[] { 1, 2, 5, 600 }, new int[] { nv.REA, nv.NVT, nv.NV[2], nv.SPA });
            var ct = new CaltaVioServerReturnCurrentTime { RAE = 3 };
            // The time is set and read as a 15-digit string; the round trip must return the same
            // digits.
            ct.SetCT("202401021304050");
            Assert.Equal("202401021304050", Trip(ct).getCT());
            var g = new CaltaVioExceuteGetDataListId();
            // Only parsing is checked here, not rebuilding: REA must come back as 7.
            Assert.True(g.SetAnalyzeMessagePackage(new CaltaVioExceuteGetDataListId { REA = 7 }.getAnalyzeMessagePackage()));
            Assert.Equal(7, g.REA);
        }

        [Fact]
        public void LengthPrefixedTextBodies()
        {
            var tmp = Trip(new CaltaVioApplyTmpAccount { ET = 300, PSW = "密码12", NA = "张三" });
            Assert.Equal("300 密码12 张三", tmp.ET + " " + tmp.PSW + " " + tmp.NA);
            var ui = Trip(new CaltaVioUpdateUserInfo { HP = 5, NA = "名字", PM = "备注" });
            Assert.Equal("5 名字 备注", ui.HP + " " + ui.NA + " " + ui.PM);
            var login = Trip(new CaltaVioApplyLoginPackage { PSW = "口令", STA = 0x0A, DID = "dev-1" });
            // STA 0x0A reads back through getStringSta as 在线.
            Assert.Equal("口令 在线 dev-1", login.PSW + " " + login.getStringSta() + " " + login.DID);
            var info = Trip(new CaltaVioReturnDeviceIdInfo { DID = A, REA = 1, HP = 2, NA = "灯", PM = "客厅", GN = "组一" });
            Assert.Equal(A + " 1 2 灯 客厅 组一", info.DID + " " + info.REA + " " + info.HP + " " + info.NA + " " + info.PM + " " + info.GN);
            // CaltaVioGetSensorName has the same layout as the remark body.
            var rm = Trip(new CaltaVioUpdateDeviceListRemark { DID = A, NA = "温度计" });
            Assert.Equal(A + " 温度计", rm.DID + " " + rm.NA);

            var add = new CaltaVioAddUseId();
            // As above, only the parse is checked, and all four fields must come back.
            Assert.True(add.SetAnalyzeMessagePackage(new CaltaVioAddUseId { NYP = 1, SUI = B, PASS = "123456", NA = "蓝牙" }.getAnalyzeMessagePackage()));
            Assert.Equal("1 " + B + " 123456 蓝牙", add.NYP + " " + add.SUI + " " + add.PASS + " " + add.NA);
        }

        [Fact]
        public void IdAndResultBodies()
        {
            Assert.Equal(A, Trip(new CaltaVioDeleteDeviceID { DID = A }).DID);
            var ver = Trip(new CaltaVioServerReturnVersion { NYP = 1, SUI = A });
            Assert.Equal("1 " + A, ver.NYP + " " + ver.SUI);
            var reg = Trip(new CaltaVioReturnRegisterResult { RAE = 0, NUI = A });
            Assert.Equal("0 " + A, reg.RAE + " " + reg.NUI);
            var did = Trip(new CaltaVioServerReturnDIDStatus { REA = 2, DID = A });
            Assert.Equal("2 " + A, did.REA + " " + did.DID);
            byte[] key = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };
            var lr = Trip(new CaltaVioServerReturnLoignResult { REA = 1, KEY = key, NAME = "用户" });
            Assert.Equal(key, lr.KEY);
            Assert.Equal("用户", lr.NAME);
        }

        [Fact]
        public void IdListBodies()
        {
            var sel = new CaltaVioSelectOnLineStatus();
            sel.FL.AddRange(new[] { A, B });
            Assert.Equal(new[] { A, B }, Trip(sel).FL);
            var fr = new CaltaVioServerReutrnFriendList { RAE = 1, CN = 2, TN = 3 };
            fr.FL.AddRange(new[] { A, B });
            fr = Trip(fr);
            Assert.Equal(new[] { A, B }, fr.FL);
            // FC is never set here: it must equal the number of ids in FL, 2, after parsing.
            Assert.Equal(new[] { 1, 2, 3, 2 }, new int[] { fr.RAE, fr.CN, fr.TN, fr.FC });
            var on = new CaltaVioReturnOnLineResult { RAE = 1 };
            on.FUISTA.Add(new FuiSta { FUI = A, STA = 0x0A });
            on.FUISTA.Add(new FuiSta { FUI = B, STA = 0x14 });
            on = Trip(on);
            // STA 0x14 prints as 20 after the round trip.
            Assert.Equal(B + " 20", on.FUISTA[1].FUI + " " + on.FUISTA[1].STA);
        }

        [Fact]
        public void MessageAndSensorBodies()
        {
            var msg = Trip(new CaltaVioClientSendMsgToServer { TUI = A, TMN = 1, CMN = 2, MST = 1234567890123UL, MES = "你好", FTY = 3 });
            Assert.Equal(A + " 1 2 1234567890123 你好 3", msg.TUI + " " + msg.TMN + " " + msg.CMN + " " + msg.MST + " " + msg.MES + " " + msg.FTY);
            var cs = new CaltaVioClientSendSensorData { TUI = A, MST = 99, STY = 7 };
            // The sensor data is set as text; getSd returns its bytes, decoded here as UTF-8.
            cs.SetSd("25.5:℃;");
            cs = Trip(cs);
            Assert.Equal("99 7 25.5:℃;", cs.MST + " " + cs.STY + " " + System.Text.Encoding.UTF8.GetString(cs.getSd()));
            var ss = Trip(new CaltaVioServerSendSensorData { SUI = A, MST = 99, STY = 7, SD = new byte[] { 1, 2 }, FTY = 4 });
            // SDL is never set here: it comes back as the length of SD, 2.
            Assert.Equal("2 4", ss.SDL + " " + ss.FTY);
            // SI 70000 does not fit in 16 bits, so surviving the round trip shows the field is
            // wider.
            var im = Trip(new CaltaVioImmediateModelSensorRequestData { SUI = A, SUIP = "pw", STY = 7, SI = 70000 });
            Assert.Equal("pw 7 70000", im.SUIP + " " + im.STY + " " + im.SI);
            var df = Trip(new CaltaVioDefaultSensorRequestData { SUI = A, SUIP = "pw", STY = 7 });
            Assert.Equal("pw 7", df.SUIP + " " + df.STY);
            var ir = Trip(new CaltaVioImmediateModelSensorReturnData { SUI = A, RAE = 1, STY = 7, LUI = B, SI = 70000 });
            Assert.Equal(B + " 70000", ir.LUI + " " + ir.SI);
            var ws = Trip(new CaltaVioSetSensorWorkingStatus { WMD = 1, TUI = A, STY = 7, PWD = "123", SI = 70000, WDS = 2, WDW = 3 });
            Assert.Equal("123 70000 3 18", ws.PWD + " " + ws.SI + " " + ws.WDW + " " + ws.WET[0]);
            var bt = Trip(new CaltaVioBingdingTempActId { FUI = A, FUIP = "ab", SUIC = 2, SUI = B, SUIP = "xyz" });
            Assert.Equal(A + " ab 2 " + B + " xyz", bt.FUI + " " + bt.FUIP + " " + bt.SUIC + " " + bt.SUI + " " + bt.SUIP);
            var si = new CaltaVioSetSensorInfo { STY = 7, age = 30, NN = "昵称", name = "名", ADD = "地址", email = "a@b", HP = 9 };
            si.setLocation("01020304");
            si = Trip(si);
            Assert.Equal("01020304 昵称 名 13900000000 a@b 地址 9", si.getLocation() + " " + si.NN + " " + si.name + " " + si.TEL + " " + si.email + " " + si.ADD + " " + si.HP);
        }

        [Fact]
        public void TruncatedBodiesAreRefused()
        {
            // One byte is too short for every one of these layouts. The type name goes into the
            // failure message, so a failing parser is named.
            var parsers = new List<IProtocalPackage> {
                new CaltaVioUpdateUserHP(), new CaltaVioSelectNewVersion(), new CaltaVioApplyTmpAccount(),
                new CaltaVioReturnDeviceIdInfo(), new CaltaVioDeleteDeviceID(), new CaltaVioServerReturnLoignResult(),
                new CaltaVioReturnOnLineResult(), new CaltaVioClientSendMsgToServer(), new CaltaVioSetSensorInfo() };
            foreach (IProtocalPackage p in parsers)
                Assert.False(p.SetAnalyzeMessagePackage(new byte[] { 1 }), p.GetType().Name);
            // A list announcing two ids but holding one is refused too.
            byte[] one = new CaltaVioSelectOnLineStatus { FL = { A } }.getAnalyzeMessagePackage();
            // Byte 0 holds the id count, 1 here; raising it to 2 makes the parser look for an id
            // that is not there.
            one[0] = 2;
            Assert.False(new CaltaVioSelectOnLineStatus().SetAnalyzeMessagePackage(one));
        }
    }
}

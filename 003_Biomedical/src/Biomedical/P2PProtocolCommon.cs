/*
 * Holds the byte-level parts of the client protocol: a TEA block cipher with its own padding,
 * payload classes that map fields to fixed byte offsets, and P2PLib builders that wrap a payload
 * in a CaltaVioProtocolPackage and serialize it. Each builder sets the operation code in PO and
 * the payload bytes in PD, sets PUI to the sending account in all but the registration request,
 * then returns getAnalyzeMessagePackage of the outer package. Callers therefore get one
 * ready-to-send byte array, or a list of them for the device status request. TeaClass reads bytes
 * as big-endian 32-bit words, runs 32 rounds per 8-byte block and writes the words back the same
 * way.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.Security.Cryptography;

namespace Biomedical
{
    public class TeaClass
    {
        #region 参数
        /// <summary>
        /// Number of rounds; tea_decrypt_8byte's starting sum depends on this count, so both must
        /// change together.
        /// </summary>
        private const int TEA_TIMES = 32;
        #endregion
        #region 内部函数
        /// <summary>
        /// 编码函数
        /// </summary>
        /// <param name="v"></param>
        /// <param name="k"></param>
        private static void tea_encrypt_8byte(int[] v, int[] k)
        {
            // Encrypts one 8-byte block held as two ints in v, in place, with the four key words
            // in k; k must have at least four entries. int arithmetic wraps because the project
            // does not check overflow here, giving 32-bit modular sums.
            int v0 = v[0];
            int v1 = v[1];
            int sum = 0;
            // 0x9E3779B9 is the TEA round constant; unchecked allows casting a value above
            // int.MaxValue to int.
            int delta = unchecked((int)0x9E3779B9);
            int k0 = k[0];
            int k1 = k[1];
            int k2 = k[2];
            int k3 = k[3];
            int i;
            for (i = 0; i < TEA_TIMES; i++)
            {
                sum += delta;
                v0 += (((v1 << 4) + k0) ^ (v1 + sum) ^ ((v1 >> 5) + k1)) & -1;
                v1 += (((v0 << 4) + k2) ^ (v0 + sum) ^ ((v0 >> 5) + k3)) & -1;
            }
            v[0] = v0;
            v[1] = v1;
          }
        /// <summary>
        /// 解码函数
        /// </summary>
        /// <param name="v"></param>
        /// <param name="k"></param>
        private static void tea_decrypt_8byte(int[] v, int[] k)
        {
            int v0 = v[0];
            int v1 = v[1];
            int i;
            int delta = unchecked((int)0x9E3779B9);
            // The starting sum equals delta times 32 kept to 32 bits, the value sum reaches after
            // the 32 encryption rounds, so decryption runs the rounds backwards from there.
            int sum = unchecked((int)0xC6EF3720);
            int k0 = k[0];
            int k1 = k[1];
            int k2 = k[2];
            int k3 = k[3];
            for (i = 0; i < TEA_TIMES; i++)
            {
                // Undoes an encryption round in reverse order: v1 first, then v0, then sum drops
                // by delta.
                v1 -= (((v0 << 4) + k2) ^ (v0 + sum) ^ ((v0 >> 5) + k3)) & -1;
                v0 -= (((v1 << 4) + k0) ^ (v1 + sum) ^ ((v1 >> 5) + k1)) & -1;
                sum -= delta;
            }
            v[0] = v0;
            v[1] = v1;
          }
        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="src"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static byte[] TEA_encrypt(byte[] src, byte[] key)
        {
            byte fillcount = 0;
            ushort i = 0, j = 0;
            // Lengths are ushort, so the padded length must stay within 65535 for this arithmetic
            // to hold.
            ushort reallen = (ushort)src.Length, cryptlen;
            fillcount = (byte)(reallen % 8);
            // The output is always 8 - (length % 8) bytes longer than src, so a whole extra block
            // is added when the length is already a multiple of 8.
            reallen += (ushort)(8 - fillcount);
            byte[] dest = new byte[reallen];
            // The first byte stores the pad count and the other pad bytes are zero, with src after
            // them. Example: 5 bytes give fillcount 5, reallen 8, dest = [3, 0, 0, s0..s4]; 8
            // bytes give reallen 16, dest[0] = 8 and src at 8..15.
            dest[0] = (byte)(8 - fillcount);
            for (i = 1; i < 8 - fillcount; i++)
            {
                dest[i] = 0;
            }
            // i continues from where the padding stopped, so src lands right after the pad bytes.
            for (j = 0; i < reallen; i++, j++)
            {
                dest[i] = src[j];
            }
            cryptlen = (ushort)(reallen / 8);
            int[] v = new int[2 * cryptlen];
            // The key is read as big-endian words; only the first four are used, so the key must
            // be at least 16 bytes.
            int[] k = ByteToUintArr(key, 0, key.Length);
            // Each 8-byte block is encrypted on its own with the same key, with no chaining
            // between blocks, and the results go into v in order.
            for (i = 0; i < cryptlen; i++)
            {
                int[] input = ByteToUintArr(dest, i * 8, 8);
                tea_encrypt_8byte(input, k);
                v[2 * i] = input[0];
                v[2 * i + 1] = input[1];
            }
            // The encrypted words are written back into dest big-endian, reusing the buffer that
            // held the padded plaintext.
            i = 0;
            foreach (int u in v)
            {
                byte[] enData = intToBytes2(u);
                foreach (byte b in enData)
                {
                    dest[i++] = b;
                }
            }
            return dest;
        }
        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="src"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static byte[] TEA_decrypt(byte[] src, byte[] key)
        {
            ushort i = 0, j = 0;
            ushort encryptlen = (ushort)src.Length;
            int len = 0;
            byte[] dest = new byte[src.Length];
            // Input that is not a whole number of 8-byte blocks yields an empty array instead of
            // an exception.
            if (encryptlen % 8 != 0)
            {
                return new byte[] { };
            }
            j = (ushort)(encryptlen / 8);
            for (i = 0; i < j; i++)
            {
                int[] input = ByteToUintArr(src, i * 8, 8);
                // The key words are rebuilt for every block, which gives the same words each time.
                tea_decrypt_8byte(input, ByteToUintArr(key, 0, key.Length));
                foreach (int u in input)
                {
                    byte[] enData = intToBytes2(u);
                    foreach (byte b in enData)
                    {
                        dest[len++] = b;
                    }
                }
            }
            // dest[0] is the pad count written by TEA_encrypt, and the plaintext is everything
            // after it. Example: decrypted bytes [3,0,0,s0..s4] give a 5-byte result copied from
            // index 3. A count not below the total length gives an empty array.
            int fillcount = dest[0];
            if (fillcount < encryptlen)
            {
                encryptlen -= (ushort)fillcount;
                byte[] re = new byte[encryptlen];
                for (int x = 0; x < encryptlen; x++)
                {
                    re[x] = dest[x + fillcount];
                }
                return re;
            }
            return new byte[] { };
        }
        #endregion
        #region 调用函数
        #region 转数组函数
        /// <summary>
        /// 转换成uint32数组
        /// </summary>
        /// <param name="src"></param>
        /// <param name="startindex"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private static int[] ByteToUintArr(byte[] src, int startindex, int length)
        {
            // Reads length / 4 big-endian words from startindex; bytes past a multiple of four are
            // ignored, and a negative length gives null.
            int len = length / 4;
            if (len < 0)
            {
                return null;
            }
            int[] re = new int[len];
            for (int l = 0; l < len; l++)
            {
                re[l] = byteToUInt32(src, startindex + (l * 4), 4);
            }
            return re;
        }
        /// <summary>
        /// 转换为byte
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        private static byte[] intToBytes2(int n)
        {
            byte[] b = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                // Writes the most significant byte first: 0x01020304 becomes [1,2,3,4], the
                // inverse of byteToUInt32.
                b[i] = (byte)(n >> (24 - i * 8));
            }
            return b;
        }
        /// <summary>
        /// byte转成uint32
        /// </summary>
        /// <param name="b"></param>
        /// <param name="start"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private static int byteToUInt32(byte[] b, int start, int length)
        {
            int mask = 0xff;
            int temp = 0;
            int res = 0;
            // Shifts in one byte at a time, so the first byte ends up most significant; the mask
            // keeps each byte in 0..255 before the OR. With length 4 the result is negative when
            // the first byte is 0x80 or above.
            for (int i = start; i < start + length; i++)
            {
                res <<= 8;
                temp = b[i] & mask;
                res |= temp;
            }
            return res;
        }
        /// <summary>
        /// 生成长度为16的无符号整形
        /// </summary>
        /// <returns></returns>
        public static byte[] GenerateCheckCode()
        {
            // Fills 16 bytes from the cryptographic random generator, enough for the four key
            // words TEA_encrypt reads.
            byte[] kdata = new byte[16];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(kdata);
            }
            return kdata;
        }
        #endregion
        #endregion
    }
    /// <summary>
    /// 由服务器返回的应用账号的最新信息
    /// </summary>
    class CaltaVioCompanyGetAttachData : IProtocalPackage
    {
        public string CAC;//应用账号
        public string CID;//应用客户端ID
        public ulong MST;//设备终端产生采样点时间

        System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
        /// <summary>
        /// 解析命令
        /// </summary>
        /// <param name="pack"></param>
        /// <returns></returns>
        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            // Fixed layout: CAC is ASCII bytes 0-15, CID bytes 16-31, and MST an 8-byte integer at
            // 32 in BitConverter's machine byte order. A packet shorter than 40 bytes throws, and
            // the method returns false even after a successful parse.
            CAC = encoding.GetString(pack, 0, 16);
            CID = encoding.GetString(pack, 16, 16);
            MST = BitConverter.ToUInt64(pack, 32);
            return false;
        }
        /// <summary>
        /// 构造命令体
        /// </summary>
        /// <returns></returns>
        public byte[] getAnalyzeMessagePackage()
        {
            byte[] pack = new byte[40];
            int index = 0;
            // Fields are copied one after another, not at fixed offsets, so CAC and CID must each
            // be exactly 16 ASCII characters for MST to land at byte 32 and fit the 40-byte
            // buffer.
            byte[] cac = encoding.GetBytes(CAC);
            byte[] cid = encoding.GetBytes(CID);
            byte[] mst = BitConverter.GetBytes(MST);
            foreach (byte b in cac)
            {
                pack[index++] = b;
            }
            foreach (byte b in cid)
            {
                pack[index++] = b;
            }
            foreach (byte b in mst)
            {
                pack[index++] = b;
            }
            return pack;
        }
    }
    /// <summary>
    /// 设备组名
    /// </summary>
    class CaltaVioDeviceGroupName
    {
        public string TUI;
        public byte GT;//类型号01 02  03
        public byte GL;//组名的长度
        public string GN;//组名内容

        System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
        public CaltaVioDeviceGroupName()
        {
            TUI = "0000000000000000";
            GL = 0;
            GT = 0;
            GN = "";
        }
        /// <summary>
        /// 解析操作
        /// </summary>
        /// <param name="pack"></param>
        /// <returns></returns>
        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                // Layout: 16 ASCII bytes of TUI, type byte GT, length byte GL, then GL bytes of
                // UTF-8 name. A packet too short for GL throws, and the catch returns false.
                TUI = encoding.GetString(pack, 0, 16);
                GT = pack[16];
                GL = pack[17];
                GN = System.Text.Encoding.UTF8.GetString(pack, 18, GL);
                return true;
            }
            catch
            { }
            return false;
        }
        /// <summary>
        /// 生产命令体
        /// </summary>
        /// <returns></returns>
        public byte[] getAnalyzeMessagePackage()
        {
            byte[] u = encoding.GetBytes(TUI);
            byte[] n = System.Text.Encoding.UTF8.GetBytes(GN);
            // The length byte comes from the encoded name, not from the GL field, so GL need not
            // be set before building. The name must fit in 255 UTF-8 bytes for that byte to match,
            // and TUI is expected to be 16 characters.
            byte[] pack = new byte[18 + n.Length];
            int index = 0;
            foreach (byte b in u)
            {
                pack[index++] = b;
            }
            pack[index++] = GT;
            pack[index++] = (byte)n.Length;
            foreach (byte b in n)
            {
                pack[index++] = b;
            }
            return pack;
        }
    }
    class P2PLib
    {
        /// <summary>
        /// 终端用户发往网络让帐号登陆
        /// </summary>
        /// <param name="uid">用户id</param>
        /// <param name="pwd">账户密码</param>
        /// <param name="did">设备ID</param>
        /// <returns></returns>
        public static byte[] P2P_SendLoginPack(string uid, string pwd,string did, byte sta)
        {
            CaltaVioApplyLoginPackage apl = new CaltaVioApplyLoginPackage();
            apl.PSW = pwd;
            // STA is set to 0 and then overwritten with sta, so the argument is the value that
            // goes out.
            apl.STA = 0;
            apl.DID = did;
            apl.STA = sta;//（1，掉线断开；其他断开）
            CaltaVioProtocolPackage pck = new CaltaVioProtocolPackage();
            pck.PUI = uid;
            pck.PD = apl.getAnalyzeMessagePackage();
            pck.PDL = (ushort)pck.PD.Length;
            pck.PO = ProtocolOperator.OpLogin;
            return pck.getAnalyzeMessagePackage();
        }
        /// <summary>
        /// 发往网络为了获取该用户所拥有设备的最新状态列表
        /// </summary>
        /// <param name="pui">用户id</param>
        /// <returns></returns>
        public static byte[] P2P_SendRequestDeviceList(string pui)
        {
            CaltaVioProtocolPackage pck = new CaltaVioProtocolPackage();
            pck.PUI = pui;
            pck.PO = ProtocolOperator.OpGetDeviceList;
            return pck.getAnalyzeMessagePackage();
        }
        /// <summary>
        /// 获取设备ID在线状态
        /// </summary>
        /// <returns></returns>
        public static byte[] P2P_SendDeviceIdInfo(string userid)
        {
            CaltaVioProtocolPackage pck = new CaltaVioProtocolPackage();
            pck.PUI = userid;
            pck.PO = ProtocolOperator.OpSaveDeviceIdInfo;
            return pck.getAnalyzeMessagePackage();
        }
        /// <summary>
        /// 发往网络为了拉去用户所注册设备状态
        /// </summary>
        /// <param name="pui"></param>
        /// <returns></returns>
        public static List<byte[]> P2P_SendRequestUserOnlineStats(string pui, List<FuiSta> list)
        {
            List<byte[]> data = new List<byte[]>();
            int length = list.Count;
            // Splits the device list into packets of at most 13 ids each. Example: 30 entries give
            // fullChunks 2 and lastCount 4, so v runs 0, 1, 2 with counts 13, 13, 4; 26 entries
            // stop after two full packets, and an empty list returns no packets.
            int fullChunks = length / 13;
            int lastCount = length % 13;
            for (int v = 0; v * 13 < length; v++)
            {
                CaltaVioSelectOnLineStatus sta = new CaltaVioSelectOnLineStatus();
                int count = 13;
                if (v == fullChunks)
                {
                    count = lastCount;
                }
                for (int z = 0; z < count; z++)
                {
                    sta.FL.Add(list[v * 13 + z].FUI);
                }
                // FC is the number of ids in this packet, stored in a byte.
                sta.FC = (byte)sta.FL.Count;
                CaltaVioProtocolPackage pck = new CaltaVioProtocolPackage();
                pck.PUI = pui;
                pck.PO = ProtocolOperator.OpDeviceOnLine;
                pck.PD = sta.getAnalyzeMessagePackage();
                pck.PDL = (ushort)pck.PD.Length;
                data.Add(pck.getAnalyzeMessagePackage());
            }
            return data;
        }
        /// <summary>
        /// 发送传感器类型数据
        /// </summary>
        /// <param name="pui"></param>
        /// <param name="mst"></param>
        /// <param name="sty"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte[] P2P_SendSensorTypeDataPack(string pui, string tui, ulong mst, ushort sty, string value, string unit)
        {
            // Sensor text is the value, a colon, the unit and a semicolon; with sty 0 the unit is
            // left out. Example: value 36.5, unit C and sty 3 give 36.5:C;, while sty 0 gives
            // 36.5:;.
            string sd = value + ":;";
            if (sty > 0)
            {
                sd = value + ":" + unit + ";";
            }
            CaltaVioClientSendSensorData s = new CaltaVioClientSendSensorData();
            s.STY = sty;
            s.MST = mst;
            s.TUI = tui;
            s.SetSd(sd);
            // SDL takes the length of SD as set by SetSd, cast to a byte.
            s.SDL = (byte)s.SD.Length;
            CaltaVioProtocolPackage pck = new CaltaVioProtocolPackage();
            pck.PUI = pui;
            pck.PO = ProtocolOperator.OpAcceptSensorData;
            pck.PD = s.getAnalyzeMessagePackage();
            pck.PDL = (ushort)pck.PD.Length;
            return pck.getAnalyzeMessagePackage();
        }
        /// <summary>
        /// 发送添加账号ID
        /// </summary>
        /// <param name="pui"></param>
        /// <param name="tui"></param>
        /// <returns></returns>
        public static byte[] P2P_SendAddActId(string pui, string tui)
        {
            // Reuses the CaltaVioServerReturnVersion payload, with SUI set to tui and NYP fixed at
            // 1.
            CaltaVioServerReturnVersion sv = new CaltaVioServerReturnVersion();
            sv.SUI = tui;
            sv.NYP = 1;
            CaltaVioProtocolPackage pck = new CaltaVioProtocolPackage();
            pck.PUI = pui;
            pck.PO = ProtocolOperator.OpAddFriend;
            pck.PD = sv.getAnalyzeMessagePackage();
            return pck.getAnalyzeMessagePackage();
        }
        /// <summary>
        /// 返回用户想添加蓝牙设备id
        /// </summary>
        /// <param name="pui">被添加用户的id</param>
        /// <param name="tui">蓝牙设备id</param>
        /// <param name="pass">蓝牙密码</param>
        /// <param name="name">蓝牙名称，客户端将看到的名称</param>
        /// <returns></returns>
        public static byte[] P2P_SendAddActId(string pui, string tui, string pass, string name)
        {
            // Uses the same operation code as the two-argument overload, but its payload also
            // carries the pairing password and the display name.
            CaltaVioAddUseId sv = new CaltaVioAddUseId();
            sv.SUI = tui;
            sv.NYP = 1;
            sv.PASS = pass;
            sv.NA = name;
            CaltaVioProtocolPackage pck = new CaltaVioProtocolPackage();
            pck.PUI = pui;
            pck.PO = ProtocolOperator.OpAddFriend;
            pck.PD = sv.getAnalyzeMessagePackage();
            return pck.getAnalyzeMessagePackage();
        }
        /// <summary>
        /// 发送注销设备id
        /// </summary>
        /// <returns></returns>
        public static byte[] P2P_SendDeleteDeviceID(string pui, string did)
        {
            CaltaVioDeleteDeviceID sp = new CaltaVioDeleteDeviceID();
            sp.DID = did;
            CaltaVioProtocolPackage pck = new CaltaVioProtocolPackage();
            pck.PUI = pui;
            pck.PD = sp.getAnalyzeMessagePackage();
            pck.PDL = (ushort)pck.PD.Length;
            pck.PO = ProtocolOperator.OpDeleteDeviceId;
            return pck.getAnalyzeMessagePackage();
        }
        /// <summary>
        /// 发送更新设备备注
        /// </summary>
        /// <returns></returns>
        public static byte[] P2P_SendUpdateDeviceListRemark(string pui, string did, string na)
        {
            CaltaVioUpdateDeviceListRemark sp = new CaltaVioUpdateDeviceListRemark();
            sp.DID = did;
            sp.NA = na;
            CaltaVioProtocolPackage pck = new CaltaVioProtocolPackage();
            pck.PUI = pui;
            pck.PD = sp.getAnalyzeMessagePackage();
            pck.PDL = (ushort)pck.PD.Length;
            pck.PO = ProtocolOperator.OpUpdateUserListRemark;
            return pck.getAnalyzeMessagePackage();
        }
        /// <summary>
        /// 同意添加传感器列表
        /// </summary>
        /// <param name="pui"></param>
        /// <param name="sui"></param>
        /// <returns></returns>
        public static byte[] P2P_SendYesToAddSensorList(string pui, byte nyp, string sui)
        {
            CaltaVioServerReturnVersion s = new CaltaVioServerReturnVersion();
            // nyp is passed through as the answer code, in the same payload type used for the add
            // request.
            s.NYP = nyp;
            s.SUI = sui;
            CaltaVioProtocolPackage pck = new CaltaVioProtocolPackage();
            pck.PD = s.getAnalyzeMessagePackage();
            pck.PO = ProtocolOperator.OpAddFriendResult;
            pck.PUI = pui;
            return pck.getAnalyzeMessagePackage();
        }
        /// <summary>
        /// 向服务器申请开户
        /// </summary>
        /// <param name="psw">账户密码</param>
        /// <returns></returns>
        public static byte[] P2P_SendRegister(string name, string psw)
        {
            // No PUI is set because the account does not exist yet; register.SetMessage looks for
            // a reply carrying this same operation code.
            CaltaVioApplyRegisterAccount sp = new CaltaVioApplyRegisterAccount();
            sp.PSW = psw;
            sp.NA = name;
            CaltaVioProtocolPackage pck = new CaltaVioProtocolPackage();
            pck.PD = sp.getAnalyzeMessagePackage();
            pck.PO = ProtocolOperator.OpForeverRegister;
            return pck.getAnalyzeMessagePackage();
        }
        /// <summary>
        /// 将用户组名发往平台
        /// </summary>
        /// <param name="pui"></param>
        /// <param name="sui"></param>
        /// <param name="gn"></param>
        /// <param name="GT"></param>
        /// <returns></returns>
        public static byte[] P2P_SendGroupPack(string pui, string sui, string gn, byte GT)
        {
            CaltaVioDeviceGroupName sp = new CaltaVioDeviceGroupName();
            // sui becomes the TUI field, which CaltaVioDeviceGroupName writes as ASCII and expects
            // to be 16 characters.
            sp.TUI = sui;
            sp.GT = GT;
            sp.GN = gn;
            CaltaVioProtocolPackage pck = new CaltaVioProtocolPackage();
            pck.PD = sp.getAnalyzeMessagePackage();
            pck.PUI = pui;
            pck.PO = ProtocolOperator.OpGroupName;
            return pck.getAnalyzeMessagePackage();
        }
        /// <summary>
        /// 为修改密码申请发送给网络
        /// </summary>
        /// <param name="uid">用户ID</param>
        /// <param name="npsw">新密码</param>
        /// <param name="opsw">旧密码</param>
        /// <returns></returns>
        public static byte[] P2P_SendUpdatePasswordPack(string uid, string npsw, string opsw)
        {
            CaltaVioApplyUpdatePassword pld = new CaltaVioApplyUpdatePassword();
            pld.OPSW = opsw;
            pld.NPSW = npsw;
            CaltaVioProtocolPackage pck = new CaltaVioProtocolPackage();
            pck.PUI = uid;
            pck.PO = ProtocolOperator.OpUpdatePassword;
            pck.PD = pld.getAnalyzeMessagePackage();
            pck.PDL = (ushort)pck.PD.Length;
            return pck.getAnalyzeMessagePackage();
        }
    }
    /// <summary>
    /// 传感器协议数据类型
    /// </summary>
    public class SensorDataParam
    {
        public string MST;
        public string VAL;
        public byte[] Data;
        public byte[] GetData()
        {
            // Returns Data without its last two bytes; null or fewer than 2 bytes gives an empty
            // array. Example: 10 bytes return the first 8.
            if (Data == null || Data.Length < 2) return new byte[] { };
            byte[] d = new byte[Data.Length - 2];
            for (int x = 0; x < d.Length; x++)
            {
                d[x] = Data[x];
            }
            return d;
        }
        public string GetText()
        {
            return VAL;
        }
    }
}

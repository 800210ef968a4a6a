/*
 * Message payload classes. Every class here except SensorWorkingStatus pairs two methods over the
 * same byte layout. SetAnalyzeMessagePackage fills public fields from a received byte array and
 * returns whether it succeeded. getAnalyzeMessagePackage rebuilds that layout from the current
 * fields. Multi-byte integers go through CallBackForm.byteToUInt16, byteToUInt32 and intToBytes2,
 * identifiers are read as 16-byte ASCII runs, and variable text travels as a one-byte length
 * followed by its encoded bytes. Parsers index the array directly, so a later field's offset
 * depends on earlier length bytes. A packet that is too short throws inside the try and becomes a
 * false return, and fields read before the failure keep their new values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;


namespace Biomedical
{
    // 远程返回更新客户端版本
    public class CaltaVioSeverReturnSoftwareNewVersion:IProtocalPackage
    {
        /// <summary>
        /// Two bytes at offset 0 of the 8-byte layout.
        /// </summary>
        public UInt16 REA;
        public byte NVT;
        /// <summary>
        /// Three bytes that the parser copies into the existing array, so NV must keep a length of
        /// at least 3.
        /// </summary>
        public byte[] NV;
        public UInt16 SPA;
        public string exmsg;

        public CaltaVioSeverReturnSoftwareNewVersion()
        {
            REA = 0;
            NVT = 0;
            NV = new byte[3];
            SPA = 50;
        }

        /// <summary>
        /// Layout is REA (bytes 0-1), NVT (2), NV (3-5), SPA (6-7). A packet under 8 bytes throws,
        /// and the catch stores the message in exmsg. Bytes past index 7 are ignored.
        /// </summary>
        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                REA = CallBackForm.byteToUInt16(new byte[] { pack[0], pack[1] });
                NVT = pack[2];
                NV[0] = pack[3];
                NV[1] = pack[4];
                NV[2] = pack[5];
                SPA = CallBackForm.byteToUInt16(new byte[] { pack[6], pack[7] });
                return true;
            }
            catch (Exception ex)
            {
                exmsg = ex.Message;
            }
            return false;
        }

        public byte[] getAnalyzeMessagePackage()
        {
            List<byte> list = new List<byte>();
            // Only the first two bytes of each intToBytes2 result are used, matching the two-byte
            // slots the parser reads.
            byte[] REAbyte = CallBackForm.intToBytes2(REA);
            list.Add(REAbyte[0]);
            list.Add(REAbyte[1]);
            list.Add(NVT);
            list.Add(NV[0]);
            list.Add(NV[1]);
            list.Add(NV[2]);
            byte[] SPAbyte = CallBackForm.intToBytes2(SPA);
            list.Add(SPAbyte[0]);
            list.Add(SPAbyte[1]);
            return list.ToArray();
        }
    }

    // 远程返回当前时间
    public class CaltaVioServerReturnCurrentTime:IProtocalPackage
    {
        public UInt16 RAE;
        /// <summary>
        /// Fifteen ASCII bytes. The parser writes into this array in place, and the writer reads
        /// exactly 15 bytes from it.
        /// </summary>
        public byte[] CT;

        public string exmsg;

        public CaltaVioServerReturnCurrentTime()
        {
            RAE = 0;
            CT = new byte[15];
        }

        /// <summary>
        /// Replaces CT with the ASCII bytes of ct, whatever their count. Characters outside ASCII
        /// become '?'. The writer copies exactly 15 bytes, so ct needs at least 15 characters, and
        /// anything beyond the 15th is not sent.
        /// </summary>
        public void SetCT(string ct)
        {
            ASCIIEncoding Aen = new ASCIIEncoding();
            CT = Aen.GetBytes(ct);
        }

        /// <summary>
        /// Builds the local time as a four-digit year, then two digits each for month, day, hour,
        /// minute and second, then one weekday digit from DayOfWeek (0 for Sunday through 6). That
        /// is 4 + 5×2 + 1 = 15 characters, which fills the 15-byte CT slot exactly.
        /// </summary>
        public void SetCurrentTime()
        {
            ASCIIEncoding Aen = new ASCIIEncoding();
            DateTime d = DateTime.Now;
            string ct = string.Format("{0:0000}",d.Year);
            ct += string.Format("{0:00}",d.Month);
            ct += string.Format("{0:00}", d.Day);
            ct += string.Format("{0:00}", d.Hour);
            ct += string.Format("{0:00}", d.Minute);
            ct += string.Format("{0:00}", d.Second);
            ct += string.Format("{0:0}", (byte)d.DayOfWeek);
            CT = Aen.GetBytes(ct);
        }

        public string getCT()
        {
            ASCIIEncoding Aen = new ASCIIEncoding();
            return Aen.GetString(CT);
        }
     
        /// <summary>
        /// Layout is RAE (bytes 0-1) followed by 15 CT bytes (2-16), 17 bytes in all. If SetCT left
        /// CT shorter than 15, this loop throws and the method returns false.
        /// </summary>
        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                RAE = CallBackForm.byteToUInt16(new byte[] { pack[0], pack[1] });
                for (int i = 0; i < 15; ++i)
                {
                    CT[i] = pack[i + 2];
                }
                return true;
            }
            catch (System.Exception ex)
            {
                exmsg = ex.Message;
            }
            return false;
        }

        public byte[] getAnalyzeMessagePackage()
        {
            List<byte> list = new List<byte>();
            byte[] RAEbyte = CallBackForm.intToBytes2(RAE);
            list.Add(RAEbyte[0]);
            list.Add(RAEbyte[1]);
            for (int i = 0; i < 15; ++i)
            {
                list.Add(CT[i]);
            }
            return list.ToArray();
        }

    }

    // 新增用户
    public class CaltaVioAddUseId
    {
        public byte NYP;
        public string SUI;
        /// <summary>
        /// Set by the parser and recomputed by the writer from PASS, so any value a caller assigns
        /// is overwritten.
        /// </summary>
        private byte NL;
        public string NA;
        private byte PSL;
        public string PASS;
        private ASCIIEncoding encoding = new ASCIIEncoding();

        public CaltaVioAddUseId() 
        {
            NYP = 0;
            SUI = "0000000000000000";
            NA = "";

            NL = 0;
            PASS = "";
            PSL = 0;
        }

        /// <summary>
        /// Layout is NYP (0), SUI (1-16), PSL (17), PASS as PSL ASCII bytes from 18, NL at 18+PSL,
        /// then NA as NL UTF-8 bytes. With PASS "abc", PSL is 3, NL sits at 21 and NA starts at 22.
        /// Failures are swallowed without recording a message.
        /// </summary>
        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try {
                NYP = pack[0];

                SUI = encoding.GetString(pack, 1, 16);

                PSL = pack[17];
                PASS = encoding.GetString(pack, 18, PSL);

                NL = pack[18 + PSL];
                NA = Encoding.UTF8.GetString(pack, 19 + PSL, NL);
                return true;
            }catch
            {}
            return false;
        }

        /// <summary>
        /// SUI is written at its full encoded length with no padding, so it must be exactly 16
        /// ASCII characters for the parser's fixed offsets to line up.
        /// </summary>
        public byte[] getAnalyzeMessagePackage()
        {
            List<byte> list = new List<byte>();
            list.Add(NYP);
            byte[] SUIbyte = encoding.GetBytes(SUI);
            for (int i = 0; i < SUIbyte.Length; ++i)
            {
                list.Add(SUIbyte[i]);
            }

            byte[] PASSbyte =encoding.GetBytes(PASS);
            // Encoded lengths are cast to one byte, so PASS and NA each fit only when they encode
            // to 255 bytes or fewer.
            PSL = (byte)PASSbyte.Length;
            list.Add(PSL);
            for (int i = 0; i < PASSbyte.Length; ++i)
            {
                list.Add(PASSbyte[i]);
            }

            byte [] NAbyte = Encoding.UTF8.GetBytes(NA);
            NL = (byte)NAbyte.Length;
            list.Add(NL);
            for (int i = 0; i < NAbyte.Length; ++i)
            {
                list.Add(NAbyte[i]);
            }
            return list.ToArray();
        }

    }

    // 校验用户版本是否有更新版本
    public class CaltaVioServerReturnVersion:IProtocalPackage
    {
        public byte NYP;
        public string SUI;
        public string exmsg;
        private ASCIIEncoding encoding = new ASCIIEncoding();

        public CaltaVioServerReturnVersion()
        {
            NYP = 0;
            SUI = "0000000000000000";
        }

        /// <summary>
        /// Reads 17 bytes: NYP at 0, then SUI as 16 ASCII bytes. Bytes after index 16 are ignored.
        /// </summary>
        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                NYP = pack[0];
                SUI = encoding.GetString(pack, 1, 16);
                return true;
            }
            catch (System.Exception ex)
            {
                exmsg = ex.Message;
            }
            return false;
        }

        public byte[] getAnalyzeMessagePackage()
        {
            List<byte> list = new List<byte>();
            list.Add(NYP);
            byte[] _SUI = encoding.GetBytes(SUI);
            for (int i = 0; i < _SUI.Length; ++i)
            {
                list.Add(_SUI[i]);
            }
            return list.ToArray();
        }
    }

    // 移动端配置传感器基本信息返回的数据
    public class CaltaVioDefaultSensorRequestData : IProtocalPackage
    {
        public string SUI;
        public byte SUIPL;
        public string SUIP;
        public UInt16 STY;

        public CaltaVioDefaultSensorRequestData()
        {
            SUI = "0000000000000000";
            SUIPL = 0;
            SUIP = "";
            STY = 0;
        }

        /// <summary>
        /// Layout is SUI (0-15), SUIPL (16), SUIP as SUIPL bytes from 17, then STY in the two bytes
        /// after SUIP. With an empty SUIP, STY sits at 17-18 and the packet is 19 bytes.
        /// </summary>
        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                ASCIIEncoding coding = new ASCIIEncoding();
                SUI = coding.GetString(pack, 0, 16);
                SUIPL = pack[16];
                SUIP = coding.GetString(pack, 17, SUIPL);
                STY = CallBackForm.byteToUInt16(new byte[] { pack[17 + SUIPL], pack[18 + SUIPL] });
                return true;
            }
            catch (Exception )
            {}
            return false;
        }

        public byte[] getAnalyzeMessagePackage()
        {
            List<byte> list = new List<byte>();
            ASCIIEncoding Aen = new ASCIIEncoding();
            byte[] SUIbyte = Aen.GetBytes(SUI);
            for (int i = 0; i < SUIbyte.Length; ++i)
            {
                list.Add(SUIbyte[i]);
            }
            byte[] SUIPbyte = Aen.GetBytes(SUIP);
            // SUIPL is taken from the encoded SUIP, so it always matches the bytes that follow it.
            SUIPL = (byte)SUIPbyte.Length;
            list.Add(SUIPL);
            for (int i = 0; i < SUIPbyte.Length; ++i)
            {
                list.Add(SUIPbyte[i]);
            }
            byte[] STYbyte = CallBackForm.intToBytes2(STY);
            for (int i = 0; i < STYbyte.Length; ++i)
            {
                list.Add(STYbyte[i]);
            }
            return list.ToArray();
        }

    }

    /// <summary>
    /// Holds the same working-status settings as CaltaVioSetSensorWorkingStatus, but keeps the
    /// begin and end times as strings and has no password length or serialization.
    /// </summary>
    public class SensorWorkingStatus
    {
        public byte WMD;
        public string TUI;
        public UInt16 STY;
        public string PWD;
        public UInt32 SI;
        public byte WDS;
        public byte WDW;
        public string WBT;
        public string WET;

        public SensorWorkingStatus() 
        {
            WMD = 0;
            TUI = "0000000000000000";
            STY = 0;
            PWD = "";
            SI = 2;
            WDS = 0;
            WDW = 1;
            WBT = "08:45:45";
            WET = "18:45:45";
        }
    }

    // 设置传感器工作状态
    public class CaltaVioSetSensorWorkingStatus : IProtocalPackage
    {        
        public byte WMD;
        public string TUI;
        public UInt16 STY;
        public byte PSL;
        public string PWD;
        public UInt32 SI;
        public byte WDS;
        public byte WDW;
        /// <summary>
        /// Three bytes each for WBT and WET. The parser copies into these arrays in place, so they
        /// must keep a length of 3.
        /// </summary>
        public byte [] WBT;
        public byte [] WET;

        public CaltaVioSetSensorWorkingStatus() 
        {
            WMD = 0;
            TUI = "0000000000000000";
            STY = 0;
            PSL = 0;
            PWD = "";
            SI = 2;
            WDS = 0;
            WDW = 1;
            WBT = new byte[3]{8,45,16};
            WET = new byte[3] {18,45,16};
        }

        /// <summary>
        /// Layout is WMD (0), TUI (1-16), STY (17-18), PSL (19), PWD as PSL bytes from 20, SI in
        /// four bytes at 20+PSL, WDS at 24+PSL, WDW at 25+PSL, WBT at 26-28+PSL and WET at
        /// 29-31+PSL, 32+PSL bytes in total. With a 4-byte password, SI is read from 24-27 and the
        /// packet must be at least 36 bytes.
        /// </summary>
        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                ASCIIEncoding coding = new ASCIIEncoding();

                WMD = pack[0];
                TUI = coding.GetString(pack, 1, 16);
                STY = CallBackForm.byteToUInt16(new byte[] { pack[17], pack[18] });
                PSL = pack[19];
                // When PSL is 0, PWD is not touched and keeps whatever it held before the call.
                if (PSL > 0)
                {
                    PWD = coding.GetString(pack, 20, PSL);
                }
                SI = CallBackForm.byteToUInt32(new byte[] { pack[20 + PSL], pack[21 + PSL], pack[22 + PSL], pack[23 + PSL] });
                WDS = pack[24 + PSL];
                WDW = pack[25 + PSL];
                WBT[0] = pack[26 + PSL];
                WBT[1] = pack[27 + PSL];
                WBT[2] = pack[28 + PSL];
                WET[0] = pack[29 + PSL];
                WET[1] = pack[30 + PSL];
                WET[2] = pack[31 + PSL];

                return true;
            }
            catch (Exception)
            { }
            return false;
        }

        public byte[] getAnalyzeMessagePackage()
        {
            ASCIIEncoding coding = new ASCIIEncoding();
            List<byte> list = new List<byte>();
            list.Add(WMD);

            byte[] TUIbyte = coding.GetBytes(TUI);
            foreach (byte _byte in TUIbyte)
            {
                list.Add(_byte);
            }
            byte [] STYByte = CallBackForm.intToBytes2(STY);
            for (int i = 0; i < STYByte.Length; ++i)
                list.Add(STYByte[i]);
            byte [] PWDByte = coding.GetBytes(PWD);
            // PSL is recomputed from PWD so the length byte always describes the bytes written
            // after it.
            PSL = (byte)PWDByte.Length;
            list.Add(PSL);
            foreach(byte _byte in PWDByte)
            {
                list.Add(_byte);
            }

            // Four bytes are taken from intToBytes2's result, matching the 4-byte SI slot the
            // parser reads.
            byte[] SIByte = CallBackForm.intToBytes2(SI);
            for(int i=0;i<4;++i)
            {
                list.Add(SIByte[i]);
            }
            list.Add(WDS);
            list.Add(WDW);
            list.Add(WBT[0]);
            list.Add(WBT[1]);
            list.Add(WBT[2]);
            list.Add(WET[0]);
            list.Add(WET[1]);
            list.Add(WET[2]);
            return list.ToArray();
        }      
    }

    // 请求传感器实时运动状态
    public class CaltaVioImmediateModelSensorReturnData : IProtocalPackage
    {
        public string SUI;
        public byte RAE;
        public UInt16 STY;
        public string LUI;
        public UInt32 SI;

        public CaltaVioImmediateModelSensorReturnData()
        {
            RAE = 0;
            SUI = "0000000000000000";
            STY = 0;
            LUI = "0000000000000000";
            SI = 0;
        }

        /// <summary>
        /// Fixed 39-byte layout: SUI (0-15), RAE (16), STY (17-18), LUI (19-34), SI (35-38).
        /// </summary>
        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                ASCIIEncoding coding = new ASCIIEncoding();
                SUI = coding.GetString(pack, 0, 16);
                RAE = pack[16];
                STY = CallBackForm.byteToUInt16(new byte[] { pack[17], pack[18] });
                LUI = coding.GetString(pack, 19, 16);
                SI = CallBackForm.byteToUInt32(new byte[] { pack[35], pack[36], pack[37], pack[38] });
                return true;
            }
            catch (Exception)
            {}
            return false;
        }

        /// <summary>
        /// SUI and LUI are written at their encoded length, so each must be exactly 16 ASCII
        /// characters to reproduce the fixed offsets the parser uses.
        /// </summary>
        public byte[] getAnalyzeMessagePackage()
        {
            List<byte> list = new List<byte>();
            ASCIIEncoding coding = new ASCIIEncoding();
            byte [] SUIbyte = coding.GetBytes(SUI); 
            for (int i = 0; i < SUIbyte.Length; ++i)
            {
                list.Add(SUIbyte[i]);
            }
            list.Add(RAE);
            byte[] STYbyte = CallBackForm.intToBytes2(STY);
            for (int i = 0; i < 2; ++i)
            {
                list.Add(STYbyte[i]);
            }
            byte[] LUIbyte = coding.GetBytes(LUI);
            for (int i = 0; i < LUIbyte.Length; ++i)
            {
                list.Add(LUIbyte[i]);
            }
           byte[] SIbyte = CallBackForm.intToBytes2(SI);
            for (int i = 0; i < 4; ++i)
            {
                list.Add(SIbyte[i]);
            }
            return list.ToArray();
        }
    }

    // 设置传感器信息
    public class CaltaVioSetSensorInfo : IProtocalPackage
    {
        public UInt16 STY;
        public byte sex;
        public byte age;
        public byte AS;
        public byte CON;
        public byte blood;
        public byte PRO;
        public byte EDU;
        public string NN;
        public string name;
        public string feeling;
        public string BIR;
        public string JOB;
        public string SCH;
        public string phone;
        public string TEL;
        public string email;
        public byte[] location;
        public string ADD;
        public UInt16 HP;

        public CaltaVioSetSensorInfo() 
        {
            STY = 0;
            sex = 0;
            age = 0;
            AS = 0;
            CON = 0;
            blood = 0;
            PRO = 0;
            EDU = 0;
            location = new byte[4];
            NN = "";
            name = "";
            feeling = "";
            BIR = "";
            JOB = "";
            SCH = "";
            phone = "";
            TEL = "13900000000";
            email = "";
            ADD = "";
            HP = 0;
        }

        /// <summary>
        /// Parses each two-character slice of str as a decimal byte into the next location slot, so
        /// "01020304" gives {1, 2, 3, 4}. An odd length, more than eight characters, non-digits or
        /// a pair over 255 throws, and nothing here catches it.
        /// </summary>
        public void setLocation(string str)
        {
            for (int i = 0; i < str.Length; i += 2)
            {
                byte _b = byte.Parse(str.Substring(i, 2));
                location[i / 2] = _b;
            }
        }

        /// <summary>
        /// Inverse of setLocation for values under 100; larger bytes print three digits and no
        /// longer split back into pairs.
        /// </summary>
        public string getLocation()
        {
            string text = "";
            foreach (byte i in location)
            {
                text += string.Format("{0:00}", i);
            }
            return text;
        }

        /// <summary>
        /// Writes STY (2 bytes), seven single bytes from sex to EDU, and the 4 location bytes. It
        /// then writes ten length-prefixed UTF-8 strings in the order NN, name, feeling, BIR, JOB,
        /// SCH, phone, TEL, email, ADD, and ends with two HP bytes. The parser must walk the fields
        /// in this same order.
        /// </summary>
        public byte[] getAnalyzeMessagePackage()
        {
            List<byte> list = new List<byte>();

            byte[] STYByte = CallBackForm.intToBytes2(STY);
            for(int i=0;i<STYByte.Length;++i)
                list.Add(STYByte[i]);
            list.Add(sex);
            list.Add(age);
            list.Add(AS);

            list.Add(CON);
            list.Add(blood);
            list.Add(PRO);
            list.Add(EDU);
            foreach (byte _byte in location)
                list.Add(_byte);

            byte[] NNByte = Encoding.UTF8.GetBytes(NN);
            // Each length is cast to one byte, so a string only reads back intact when it encodes
            // to 255 bytes or fewer.
            list.Add((byte)NNByte.Length);
            foreach (byte _byte in NNByte )
                list.Add(_byte);

            byte[] nameByte = Encoding.UTF8.GetBytes(name);
            list.Add((byte)nameByte.Length);
            foreach (byte _byte in nameByte )
                list.Add(_byte);

            byte[] feelingbyte = Encoding.UTF8.GetBytes(feeling);
            list.Add((byte)feelingbyte.Length);
            foreach (byte _byte in feelingbyte)
                list.Add(_byte);

            // A UTF8Encoding instance emits the same bytes as Encoding.UTF8 here, because GetBytes
            // writes no byte-order mark.
            UTF8Encoding coding = new UTF8Encoding();
            byte[] birthbyte = coding.GetBytes(BIR);
            list.Add((byte)birthbyte.Length);
            foreach (byte _byte in birthbyte)
                list.Add(_byte);

            byte[] jobbyte = Encoding.UTF8.GetBytes(JOB);
            list.Add((byte)jobbyte.Length);
            foreach (byte _byte in jobbyte)
                list.Add(_byte);

            byte[] schoolbyte = Encoding.UTF8.GetBytes(SCH);
            list.Add((byte)schoolbyte.Length);
            foreach (byte _byte in schoolbyte)
                list.Add(_byte);

            byte[] phonebyte = coding.GetBytes(phone);
            list.Add((byte)phonebyte.Length);
            foreach (byte _byte in phonebyte)
                list.Add(_byte);

            byte[] TELBYTE = coding.GetBytes(TEL);
            list.Add((byte)TELBYTE.Length);
            foreach (byte _byte in TELBYTE)
                list.Add(_byte);

            byte[] emailbyte = coding.GetBytes(email);
            list.Add((byte)emailbyte.Length);
            foreach (byte _byte in emailbyte)
                list.Add(_byte);

            byte[] addrbyte = Encoding.UTF8.GetBytes(ADD);
            list.Add((byte)addrbyte.Length);
            foreach (byte _byte in addrbyte)
                list.Add(_byte);

            byte[] HPbyte = CallBackForm.intToBytes2(HP);
            for (int i = 0; i < 2; ++i)
                list.Add(HPbyte[i]);

            return list.ToArray();
        }

        /// <summary>
        /// The first 13 bytes are fixed. NN's length byte sits at index 13, and from there cursor j
        /// steps over each length byte and its text in turn. After ADD, j points at the two HP
        /// bytes.
        /// </summary>
        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                int j = 0;
                byte L = 0;
                STY = CallBackForm.byteToUInt16(new byte[] { pack[0], pack[1] });
                sex = pack[2];
                age = pack[3];
                AS = pack[4];

                CON = pack[5];
                blood = pack[6];
                PRO = pack[7];
                EDU = pack[8];
                location[0] = pack[9];
                location[1] = pack[10];
                location[2] = pack[11];
                location[3] = pack[12];

                UTF8Encoding coding = new UTF8Encoding();
                L = pack[13];
                NN = Encoding.UTF8.GetString(pack, 14, L);//扩展昵称
                // Moves j past the NN length byte and its text. With an NN of 2 bytes, j becomes
                // 16, the index of name's length byte.
                j += 14 + L;
                L = pack[j]; j++;
                name = Encoding.UTF8.GetString(pack, j, L);
                j += L;
                L = pack[j]; j++;
                feeling = Encoding.UTF8.GetString(pack, j, L);
                j += L;

                L = pack[j]; j++;
                BIR = coding.GetString(pack, j, L);
                j += L;
                L = pack[j]; j++;
                JOB = Encoding.UTF8.GetString(pack, j, L);
                j += L;
                L = pack[j]; j++;
                SCH = Encoding.UTF8.GetString(pack, j, L);
                j += L;
                L = pack[j]; j++;
                phone = coding.GetString(pack, j, L);
                j += L;
                L = pack[j]; j++;
                TEL = coding.GetString(pack, j, L);
                j += L;
                L = pack[j]; j++;
                email = coding.GetString(pack, j, L);
                j += L;
                L = pack[j]; j++;
                ADD = Encoding.UTF8.GetString(pack, j, L);
                j += L;
                HP = CallBackForm.byteToUInt16(new byte[] { pack[j], pack[j + 1] });
                return true;
            }
            catch (Exception)
            { }
            return false;
        }
    }

    // 去修改密码
    public class CaltaVioApplyUpdatePassword:IProtocalPackage
    {
        public byte OPL;
        public string OPSW;
        public byte NPL;
        public string NPSW;
        public string exmsg;

        public CaltaVioApplyUpdatePassword() 
        {
            OPL = 0;
            OPSW = "";
            NPL = 0;
            NPSW = "";
        }

        /// <summary>
        /// Layout is OPL (0), OPSW as OPL UTF-8 bytes from 1, NPL at OPL+1, then NPSW from OPL+2.
        /// With an old password "abc", NPL is read at 4 and NPSW starts at 5.
        /// </summary>
        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                OPL = pack[0];
                OPSW = Encoding.UTF8.GetString(pack, 1, OPL);

                NPL = pack[OPL + 1];
                NPSW = Encoding.UTF8.GetString(pack, OPL + 2, NPL);
                return true;
            }
            catch (System.Exception ex)
            {
                exmsg = ex.Message;
            }
            return false;
        }

        public byte[] getAnalyzeMessagePackage()
        {
            List<byte> list = new List<byte>();
            byte [] OPSWByte = Encoding.UTF8.GetBytes(OPSW);
            // Lengths are UTF-8 byte counts, not character counts, so non-ASCII passwords take
            // more than one byte per character.
            OPL = (byte)OPSWByte.Length;
            list.Add(OPL);
            for (int i = 0; i < OPSWByte.Length; ++i)
            {
                list.Add(OPSWByte[i]);
            }

            byte[] NPSWByte = Encoding.UTF8.GetBytes(NPSW);
            NPL = (byte)NPSWByte.Length;
            list.Add(NPL);
            for (int i = 0; i < NPSWByte.Length; ++i)
            {
                list.Add(NPSWByte[i]);
            }
            return list.ToArray();
        }
    }
}

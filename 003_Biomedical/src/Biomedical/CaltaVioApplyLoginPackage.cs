/*
 * Reads and writes the body of a login request: a one-byte password length, the UTF-8 password, a
 * one-byte status, then a UTF-8 device id that fills the rest. The status byte can be shown as a
 * text label through a fixed code-to-label table. GenerateCheckCode is separate from parsing and
 * building and returns 16 bytes from the cryptographic random generator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Biomedical
{
    /// <summary>
    /// Description of CaltaVioApplyLoginPackage.
    /// </summary>
    public class CaltaVioApplyLoginPackage : IProtocalPackage
    {
        #region 协议属性定义
        public byte PSL; //Byte
        public string PSW; //String
        public byte STA;//Byte
        public string DID; //String
        #endregion
        #region 协议业务逻辑
        /// <summary>
        /// Maps status codes 0x00, 0x0A, 0x14, 0x1E, 0x28 and 0x32 to their labels (offline,
        /// online, away, busy, do not disturb, invisible).
        /// </summary>
        Dictionary<byte, string> dictSta;
        #endregion
        public string exmsg;

        public CaltaVioApplyLoginPackage()
        {
            PSL = 0x00;
            PSW = "";
            STA = 0x00;
            DID = "";
            dictSta = new Dictionary<byte, string>();
            dictSta.Add(0x00, "离线");
            dictSta.Add(0x0A, "在线");
            dictSta.Add(0x14, "离开");
            dictSta.Add(0x1E, "忙碌");
            dictSta.Add(0x28, "请勿打扰");
            dictSta.Add(0x32, "隐身");
        }
        public string getStringSta()
        {
            // A code missing from the table gives an empty string, not an exception.
            if (dictSta.ContainsKey(STA))
            {
                return dictSta[STA];
            }
            return "";
        }
        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                PSL = pack[0];
                // Example: pack {3,'a','b','c',0x0A,'x','y'} gives PSL 3, PSW "abc", STA 0x0A
                // (online) and DID "xy"; a buffer too short for PSL throws, which is caught and
                // returns false with the message in exmsg.
                PSW = Encoding.UTF8.GetString(pack, 1, PSL);
                STA = pack[PSL + 1];
                DID = Encoding.UTF8.GetString(pack, PSL + 2, pack.Length - PSL - 2);
                return true;
            }
            catch (Exception ex)
            {
                this.exmsg = ex.Message;
            }
            return false;
        }
        public byte[] GenerateCheckCode()
        {
            byte[] checkCode = new byte[16];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(checkCode);
            }
            return checkCode;
        }
        public byte[] getAnalyzeMessagePackage()
        {
            List<byte> byteList = new List<byte>();
            byte[] strBytes = Encoding.UTF8.GetBytes(PSW);
            // PSL is recomputed from the encoded password, so the prefix matches the bytes written
            // and not the byte-length of PSW's characters.
            PSL = (byte)strBytes.Length;
            byteList.Add(PSL);
            for (int i = 0; i < strBytes.Length; i++)
            {
                byteList.Add(strBytes[i]);
            }
            byteList.Add(STA);
            // DID has no length prefix; the reader takes every byte after STA.
            byte[] didBytes = Encoding.UTF8.GetBytes(DID);
            for (int i = 0; i < didBytes.Length; i++)
            {
                byteList.Add(didBytes[i]);
            }
            return byteList.ToArray();
        }

    }
}

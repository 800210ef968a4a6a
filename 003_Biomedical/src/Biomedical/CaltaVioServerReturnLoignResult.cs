/*
 * Reads and writes a login reply: a 2-byte result code REA, a 16-byte KEY, then a UTF-8 NAME
 * filling the rest of the body. The parser copies KEY into its existing array and takes NAME from
 * byte 18 to the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Biomedical
{
    /// <summary>
    /// Description of CaltaVioReturnLoignResult.
    /// </summary>
    public class CaltaVioServerReturnLoignResult : IProtocalPackage
    {
        #region 协议属性定义
        public ushort REA;//Ushort
        /// <summary>
        /// Allocated once; parsing overwrites these 16 bytes in place.
        /// </summary>
        public byte[] KEY = new byte[16];
        public string NAME;
        #endregion
        public string exmsg;
        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                REA = CallBackForm.byteToUInt16(new byte[] { pack[0], pack[1] });
                for (int i = 0; i < 16; i++)
                {
                    KEY[i] = pack[i + 2];
                }
                // NAME length is what remains after 18 bytes; a 25-byte body gives 7 name bytes,
                // and one shorter than 18 throws and returns false.
                byte[] bytesNAME = new byte[pack.Length - 18];
                for (int i = 0; i < bytesNAME.Length; i++)
                {
                    bytesNAME[i] = pack[i + 18];
                }
                this.NAME = Encoding.UTF8.GetString(bytesNAME);
                return true;
            }
            catch (Exception ex)
            {
                this.exmsg = ex.Message;
            }
            return false;
        }
        public byte[] getAnalyzeMessagePackage()
        {
            List<byte> byteList = new List<byte>();
            byte[] bytesREA = CallBackForm.intToBytes2(REA);
            for (int i = 0; i < bytesREA.Length; i++)
            {
                byteList.Add(bytesREA[i]);
            }
            // Every byte of KEY is written, so assigning a key that is not 16 bytes long moves
            // where NAME starts.
            foreach (byte item in KEY)
            {
                byteList.Add(item);
            }
            byte[] bytesNAME = Encoding.UTF8.GetBytes(NAME);
            for (int i = 0; i < bytesNAME.Length; i++)
            {
                byteList.Add(bytesNAME[i]);
            }
            return byteList.ToArray();
        }
    }
}

/*
 * Reads and writes a friend-list reply: a 2-byte RAE, bytes CN and TN, a count FC, then FC ids of
 * 16 ASCII bytes each with no separators. Parsing appends the ids to FL, and building recomputes
 * FC from FL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Biomedical
{
    /// <summary>
    /// Description of CaltaVioServerReutrnFriendList.
    /// </summary>
    public class CaltaVioServerReutrnFriendList : IProtocalPackage
    {
        #region 协议属性定义
        public ushort RAE;
        public byte CN;
        public byte TN;
        public byte FC;
        public List<string> FL;
        #endregion
        public CaltaVioServerReutrnFriendList()
        {
            RAE = 0x0000;
            CN = 0;
            TN = 0;
            FC = 0x00;
            FL = new List<string>();
        }
        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                RAE = CallBackForm.byteToUInt16(new byte[] { pack[0], pack[1] });
                // CN and TN are copied through as single bytes and never checked.
                CN = pack[2];
                TN = pack[3];
                FC = pack[4];
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                for (int i = 0; i < FC; i++)
                {
                    byte[] uiArray = new byte[16];
                    for (int j = 0; j < uiArray.Length; j++)
                    {
                        // Id i starts at offset 5 + i*16; for i = 2 that is bytes 37-52.
                        uiArray[j] = pack[i * 16 + j + 5];
                    }
                    // Ids are appended, so reusing the object for a second parse keeps the earlier
                    // ids.
                    FL.Add(encoding.GetString(uiArray));
                }
                return true;
            }
            catch (Exception)
            {
                
            }
            // A body shorter than FC ids reached by the loop returns false, leaving any ids
            // already added.
            return false;
        }
        public byte[] getAnalyzeMessagePackage()
        {
            List<byte> byteList = new List<byte>();
            byte[] bytesREA = CallBackForm.intToBytes2(RAE);
            byteList.Add(bytesREA[0]);
            byteList.Add(bytesREA[1]);
            byteList.Add(CN);
            byteList.Add(TN);
            // FC follows the list count, and a count over 255 does not fit its one byte.
            FC = (byte)FL.Count;
            byteList.Add(FC);
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            for (int i = 0; i < FC; i++)
            {
                // Ids are written unpadded; the parser reads fixed 16-byte slots, so each should
                // encode to exactly 16 bytes.
                byte[] uiArray = encoding.GetBytes(FL[i]);
                for (int j = 0; j < uiArray.Length; j++)
                {
                    byteList.Add(uiArray[j]);
                }
            }
            return byteList.ToArray();
        }
    }
}

/*
 * Reads and writes an online-status reply: a 2-byte RAE, a count FC, then FC entries of 17 bytes
 * each, a 16-byte ASCII id followed by one status byte. FuiSta holds one such id-status pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Biomedical
{
    public class FuiSta
    {
        public string FUI;
        public byte STA;
    }
    /// <summary>
    /// Description of CaltaVioReturnOnLineResult.
    /// </summary>
    public class CaltaVioReturnOnLineResult : IProtocalPackage
    {
        #region 协议属性定义
        public ushort RAE;
        public byte FC;
        public List<FuiSta> FUISTA;
        #endregion

        public CaltaVioReturnOnLineResult()
        {
            RAE = 0x0000;
            FC = 0x00;
            FUISTA = new List<FuiSta>();
        }
        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                RAE = CallBackForm.byteToUInt16(new byte[] { pack[0], pack[1] });
                FC = pack[2];
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                // Entry i starts at offset 3 + i*17; for i = 1 the id is bytes 20-35 and the
                // status is byte 36.
                for (int i = 0; i < FC; i++)
                {
                    FuiSta fs = new FuiSta();
                    byte[] uiArray = new byte[16];
                    int j = 0;
                    for (j = 0; j < 16; j++)
                    {
                        uiArray[j] = pack[i * 17 + j + 3];
                    }
                    fs.FUI = encoding.GetString(uiArray);
                    // After the inner loop j is 16, so this reads the status byte right after the
                    // id.
                    fs.STA = pack[i * 17 + j + 3];
                    // Entries are appended, so parsing twice into the same object accumulates both
                    // lists.
                    FUISTA.Add(fs);
                }
                return true;
            }
            catch (Exception)
            {

            }
            // A short buffer returns false, and any entries parsed before the failure stay in
            // FUISTA.
            return false;
        }
        public byte[] getAnalyzeMessagePackage()
        {
            List<byte> byteList = new List<byte>();
            byte[] bytesREA = CallBackForm.intToBytes2(RAE);
            byteList.Add(bytesREA[0]);
            byteList.Add(bytesREA[1]);
            // FC is taken from the list count, so it always matches the entries written.
            FC = (byte)FUISTA.Count;
            byteList.Add(FC);
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            for (int i = 0; i < FC; i++)
            {
                // The id is written without padding; the parser expects each FUI to encode to
                // exactly 16 ASCII bytes.
                byte[] uiArray = encoding.GetBytes(FUISTA[i].FUI);
                for (int j = 0; j < uiArray.Length; j++)
                {
                    byteList.Add(uiArray[j]);
                }
                byteList.Add(FUISTA[i].STA);
            }
            return byteList.ToArray();
        }
    }
}

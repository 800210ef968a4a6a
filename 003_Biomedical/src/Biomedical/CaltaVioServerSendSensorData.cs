/*
 * Reads and writes a sensor-data body: a 16-byte ASCII id SUI, an 8-byte MST, a 2-byte type STY, a
 * length SDL, SDL raw data bytes SD, and a final byte FTY. Building takes SDL from SD's length, so
 * the prefix always matches the data written.
 */
using System;
using System.Text;

namespace Biomedical
{
    /// <summary>
    /// Description of CaltaVioServerSendSensorData.
    /// </summary>
    public class CaltaVioServerSendSensorData : IProtocalPackage
    {
        #region 协议属性定义
        public string SUI;
        public long MST;
        public ushort STY;
        public byte SDL;
        public byte[] SD;
        public byte FTY;
        #endregion
        public string exmsg;
        System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
        public CaltaVioServerSendSensorData()
        {
            SUI = "0000000000000000";
            STY = 0x0000;
            MST = 0x0000000000000000;
            SDL = 0x00;
            SD = new byte[SDL];

        }
        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                SUI = encoding.GetString(pack, 0, 16);
                // MST is read in host byte order through BitConverter, while STY goes through
                // CallBackForm.byteToUInt16.
                MST = BitConverter.ToInt64(pack, 16);
                STY = CallBackForm.byteToUInt16(new byte[] { pack[24], pack[25] });
                SDL = pack[26];
                SD = new byte[SDL];
                // Data fills offsets 27 to 26+SDL, and FTY sits right after; SDL 4 puts FTY at
                // byte 31.
                for (int i = 0; i < SDL; i++)
                {
                    SD[i] = pack[27 + i];
                }
                FTY = pack[27 + SDL];
                return true;
            }
            catch (Exception ex)
            {
                // Any short buffer ends up here, returning false with the message stored.
                this.exmsg = ex.Message;
            }
            return false;
        }
        public byte[] getAnalyzeMessagePackage()
        {

            // SD must not be null, and its length must not exceed 255 to fit the one-byte SDL.
            SDL = (byte)SD.Length;
            // 16+8+2+1+SDL+1 = 28+SDL; four data bytes give a 32-byte body.
            byte[] listSend = new byte[28 + SDL];

            int i = 0;
            byte[] uiArray = encoding.GetBytes(SUI);
            // Exactly 16 bytes of SUI are copied, so an id that encodes to fewer throws.
            for (int j = 0; j < 16; j++)
            {
                listSend[i++] = uiArray[j];
            }
            byte[] mstArray = BitConverter.GetBytes(MST);
            foreach (byte item in mstArray)
            {
                listSend[i++] = item;
            }
            byte[] styArray = CallBackForm.intToBytes2(STY);
            foreach (byte item in styArray)
            {
                listSend[i++] = item;
            }
            listSend[i++] = SDL;
            foreach (byte item in SD)
            {
                listSend[i++] = item;
            }
            listSend[i++] = FTY;
            return listSend;
        }
    }
}

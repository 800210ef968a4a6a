/*
 * Reads and writes a chat-message body: a 16-byte ASCII sender id SMUI, bytes TMN and CMN, an
 * 8-byte MST, a length ML, the UTF-8 message MES of that length, and a final byte FTY. Building
 * recomputes ML from the encoded message so the length prefix and the text agree.
 */
using System;
using System.Text;

namespace Biomedical
{
    /// <summary>
    /// Description of CaltaVioServerSendMsgToClient.
    /// </summary>
    public class CaltaVioServerSendMsgToClient : IProtocalPackage
    {
        #region 协议属性定义
        public string SMUI;
        public byte TMN;
        public byte CMN;
        public long MST;
        public byte ML;
        public string MES;
        public byte FTY;

        #endregion
        System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
        public CaltaVioServerSendMsgToClient()
        {
            SMUI = "0000000000000000";
            TMN = 0x00;
            CMN = 0x00;
            MST = 0x0000000000000000;
            ML = 0x00;
            MES = "";
            FTY = 0x00;
        }
        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                SMUI = encoding.GetString(pack, 0, 16);
                TMN = pack[16];
                CMN = pack[17];
                // MST uses BitConverter and so the host's byte order, unlike the 2-byte fields
                // that go through CallBackForm helpers.
                MST = BitConverter.ToInt64(pack, 18);
                ML = pack[26];
                // Example: ML 5 reads message bytes 27-31 and FTY from byte 32; a buffer that ends
                // earlier throws and returns false.
                MES = Encoding.UTF8.GetString(pack, 27, ML);
                FTY = pack[27 + ML];
                return true;
            }
            catch (Exception)
            {

            }
            return false;
        }
        public byte[] getAnalyzeMessagePackage()
        {

            //            SMUI(STRING)+TMN(BYTE)+CMN(BYTE)+MST(LONG)+ML(BYTE)+MES(STRING)+FTY(BYTE)

            byte[] mesBytes = Encoding.UTF8.GetBytes(MES);
            // ML counts UTF-8 bytes, not characters.
            ML = (byte)mesBytes.Length;
            // Size is 16+1+1+8+1+ML+1 = 28+ML; the message "hi" gives 30 bytes.
            byte[] listSend = new byte[28 + ML];
            int i = 0;
            // The layout assumes SMUI encodes to 16 bytes; a longer id overruns the array and
            // throws.
            byte[] uiArray = encoding.GetBytes(SMUI);
            foreach (byte item in uiArray)
            {
                listSend[i++] = item;
            }
            listSend[i++] = TMN;
            listSend[i++] = CMN;
            byte[] mstArray = BitConverter.GetBytes(MST);
            foreach (byte item in mstArray)
            {
                listSend[i++] = item;
            }
            listSend[i++] = ML;
            foreach (byte item in mesBytes)
            {
                listSend[i++] = item;
            }
            listSend[i++] = FTY;
            return listSend;
        }
    }
}

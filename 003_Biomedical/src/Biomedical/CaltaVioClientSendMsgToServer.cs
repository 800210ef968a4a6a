/*
 * Converts a text message sent to the server to and from bytes. The layout is a 16-byte ASCII TUI,
 * TMN and CMN bytes, an 8-byte MST, a one-byte length ML, ML bytes of UTF-8 text and a final FTY
 * byte.
 */
using System;
using System.Text;

namespace Biomedical
{
    // smart unit 向服务器发送短信
    public class CaltaVioClientSendMsgToServer : IProtocalPackage
    {
        public string TUI;
        public byte TMN;
        public byte CMN;
        public UInt64 MST;
        public byte ML;
        public string MES;
        public byte FTY;

        private ASCIIEncoding encoding = new ASCIIEncoding();

        public CaltaVioClientSendMsgToServer() 
        {
            TUI = "0000000000000000";
            TMN = 0;
            CMN = 0;
            MST = 0;
            ML = 0;
            MES = "";
            FTY = 0;
        }

        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                TUI = encoding.GetString(pack, 0, 16);
                TMN = pack[16];
                CMN = pack[17];
                // MST uses BitConverter, so its byte order follows the machine's rather than
                // CallBackForm's helpers.
                MST = BitConverter.ToUInt64(pack, 18);
                ML = pack[26];
                MES = Encoding.UTF8.GetString(pack, 27, ML);
                FTY = pack[27 + ML];
                return true;
            }
            catch (System.Exception)
            {}
            return false;
        }

        /// <summary>
        /// The buffer is sized as 16 + 1 + 1 + 8 + 1 + ML + 1 = 28 + ML, which assumes TUI encodes
        /// to exactly 16 bytes. For MES "hi", ML is 2, the array has 30 bytes and FTY lands at
        /// index 29, which is 27 + ML as the parser expects.
        /// </summary>
        public byte[] getAnalyzeMessagePackage()
        {
            byte [] mbyte = Encoding.UTF8.GetBytes(MES);
            ML = (byte)mbyte.Length;
            int i = 0;
            byte [] list = new byte[28 + ML];
            byte[] TUIbyte = encoding.GetBytes(TUI);
            foreach (byte b in TUIbyte)
            {
                list[i++] = b;
            }
            list[i++] = TMN;
            list[i++] = CMN;
            byte[] MSTbyte = BitConverter.GetBytes(MST);
            foreach (byte b in MSTbyte)
            {
                list[i++] = b;
            }
            list[i++] = ML;
            foreach (byte b in mbyte)
                list[i++] = b;
            list[i++] = FTY;
            return list;
            
        }
    }
}

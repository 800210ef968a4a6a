/*
 * Converts a real-time sensor state request to and from bytes. The layout is a 16-byte ASCII SUI,
 * a one-byte SUIP length, SUIP as ASCII, a 2-byte STY and a 4-byte SI, so the packet is 23 bytes
 * plus the SUIP length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Biomedical
{
    // 请求传感器实时运动状态
    public class CaltaVioImmediateModelSensorRequestData : IProtocalPackage
    {
        public string SUI;
        public Byte SUIPL;
        public string SUIP;
        public UInt16 STY;
        public UInt32 SI;

        public CaltaVioImmediateModelSensorRequestData()
        {
            SUI = "0000000000000000";
            SUIPL = 0;
            SUIP = "";
            STY = 0;
            SI = 2;
        }

        /// <summary>
        /// With SUIP "ab", SUIPL is 2, STY is read from bytes 19-20 and SI from 21-24, so the
        /// packet must be at least 25 bytes. A shorter one throws and returns false.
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
                SI = CallBackForm.byteToUInt32(new byte[] { pack[19 + SUIPL], pack[20 + SUIPL], pack[21 + SUIPL], pack[22 + SUIPL] });
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public byte[] getAnalyzeMessagePackage()
        {
            // An unset SUI yields an empty array instead of a partial message.
            if (SUI == null || SUI == "")
                return new byte[0];
            List<byte> list = new List<byte>();
            ASCIIEncoding coding = new ASCIIEncoding();
            byte[] SUIbyte = coding.GetBytes(SUI);
            for (int i = 0; i < SUIbyte.Length; ++i)
            {
                list.Add(SUIbyte[i]);
            }
            byte[] SUIPbyte = coding.GetBytes(SUIP);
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
            // Four bytes are taken from intToBytes2's result to fill the 4-byte SI slot the parser
            // reads.
            byte[] SIbyte = CallBackForm.intToBytes2(SI);
            for (int i = 0; i < 4; ++i)
            {
                list.Add(SIbyte[i]);
            }
            return list.ToArray();
        }
    }
}

/*
 * Converts a two-identifier binding message to and from bytes. Each identifier is a 16-byte ASCII
 * SUI-style field followed by a one-byte length and ASCII text, with an SUIC byte between the two
 * groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Biomedical
{
    // 绑定临时编号
    public class CaltaVioBingdingTempActId : IProtocalPackage
    {
        public string FUI;
        public byte FUIPL;
        public string FUIP;
        public byte SUIC;
        public string SUI;
        public byte SUIPL;
        public string SUIP;

        public CaltaVioBingdingTempActId() 
        {
            FUI = "0000000000000000";
            FUIPL = 0;
            FUIP = "";
            SUIC = 2;
            SUI = "0000000000000000";
            SUIPL = 0;
            SUIP = "";
        }

        /// <summary>
        /// Offsets after FUIP shift by FUIPL: SUIC at 17+FUIPL, SUI at 18+FUIPL to 33+FUIPL, SUIPL
        /// at 34+FUIPL, SUIP from 35+FUIPL. With FUIP "abc", SUIC is at 20, SUI at 21-36, SUIPL at
        /// 37 and SUIP starts at 38. Any short packet is swallowed as a false return.
        /// </summary>
        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                ASCIIEncoding coding = new ASCIIEncoding();
                FUI = coding.GetString(pack, 0, 16);
                FUIPL = pack[16];
                FUIP = coding.GetString(pack, 17, FUIPL);
                SUIC = pack[17 + FUIPL];
                SUI = coding.GetString(pack, 18 + FUIPL, 16);
                SUIPL = pack[34 + FUIPL];
                SUIP = coding.GetString(pack, 35 + FUIPL, SUIPL);
                return true;
            }
            catch (Exception)
            { }
            return false;
        }

        /// <summary>
        /// Both length bytes are recomputed from the current strings. FUI and SUI are written
        /// unpadded, so each must be exactly 16 ASCII characters for the parser's offsets to match.
        /// </summary>
        public byte[] getAnalyzeMessagePackage()
        {
            List<byte> list = new List<byte>();
            ASCIIEncoding coding = new ASCIIEncoding();
            byte [] FUIbyte =  coding.GetBytes(FUI);
            foreach(byte _byte in FUIbyte)
            {
                list.Add(_byte);
            }
            byte [] FUIPbyte = coding.GetBytes(FUIP);
            FUIPL = (byte)FUIPbyte.Length;
            list.Add(FUIPL);
            foreach(byte _byte in FUIPbyte)
            {
                list.Add(_byte);
            }
            list.Add(SUIC);
            byte [] SUIbyte = coding.GetBytes(SUI);
            foreach(byte _byte in SUIbyte)
            {
                list.Add(_byte);
            }

            byte [] SUIPbyte = coding.GetBytes(SUIP);
            SUIPL = (byte)SUIPbyte.Length;
            list.Add(SUIPL);
            foreach(byte _byte in SUIPbyte)
            {
                list.Add(_byte);
            }
            return list.ToArray();
        }

    }
}

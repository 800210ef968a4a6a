/*
 * Converts a body made of a 16-character ASCII SUI, a length byte and a UTF-8 NA to and from
 * bytes. It has the same two methods as the package classes but does not declare IProtocalPackage.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Biomedical
{
    public class CaltaVioGetSensorName
    {
        public string SUI;
        public string NA;

        private byte NL;

        public CaltaVioGetSensorName()
        {
            SUI = "0000000000000000";
            NA = "";
            NL = 0;
        }

        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                ASCIIEncoding ascii = new ASCIIEncoding();
                SUI = ascii.GetString(pack, 0, 16);
                NL = pack[16];
                // With NL 0 no name bytes are read, and NA keeps whatever value it had before.
                if (NL > 0)
                {
                    NA = Encoding.UTF8.GetString(pack, 17, NL);
                }
                return true;
            }
            catch (Exception)
            {

            }

            return false;
        }

        public byte[] getAnalyzeMessagePackage()
        {
            List<byte> list = new List<byte>();
            ASCIIEncoding ascii = new ASCIIEncoding();
            // SUI is written without a length, so it must be 16 ASCII characters for NL to land at
            // index 16 on the reading side.
            byte[] sui = ascii.GetBytes(SUI);
            foreach (var b1 in sui)
            {
                list.Add(b1);
            }
            byte[] na = Encoding.UTF8.GetBytes(NA);
            NL = (byte)na.Length;
            list.Add(NL);
            if (NL > 0)
            {
                foreach (var b1 in na)
                {
                    list.Add(b1);
                }
            }
            return list.ToArray();
        }
    }
}

/*
 * Converts a body holding a 16-character ASCII DID and a length-prefixed UTF-8 NA to and from
 * bytes, with NL at index 16 and NA from index 17.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Biomedical
{
    public class CaltaVioUpdateDeviceListRemark : IProtocalPackage
    {
        public string DID;
        public byte NL;
        public string NA;

        public CaltaVioUpdateDeviceListRemark()
        {
            DID = "0000000000000000";
            NL = 0;
            NA = "";
        }

        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                ASCIIEncoding ascii = new ASCIIEncoding();
                DID = ascii.GetString(pack, 0, 16);
                NL = pack[16];
                // With NL 0 the name is not read and NA keeps its earlier value; with NL 5, NA is
                // bytes 17–21 and the pack needs at least 22 bytes, or the method returns false.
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
            // DID is written with no length byte, so it must be 16 ASCII characters for NL to land
            // at index 16 when read back.
            byte[] did = ascii.GetBytes(DID);
            for (int i = 0; i < did.Length; i++)
            {
                list.Add(did[i]);
            }
            byte[] na = Encoding.UTF8.GetBytes(NA);
            NL = (byte)na.Length;
            list.Add(NL);
            for (int i = 0; i < na.Length; i++)
            {
                list.Add(na[i]);
            }
            return list.ToArray();
        }

    }
}

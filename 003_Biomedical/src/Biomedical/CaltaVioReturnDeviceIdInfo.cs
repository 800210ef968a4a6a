using System;
using System.Collections.Generic;
using System.Text;

namespace Biomedical
{
    public class CaltaVioReturnDeviceIdInfo : IProtocalPackage
    {
        public string DID;
        public UInt16 REA;
        public UInt16 HP;
        public byte NL;
        public string NA;
        public byte PML;
        public String PM;
        public byte GL;
        public String GN;

        ASCIIEncoding encoding = new ASCIIEncoding();

        public CaltaVioReturnDeviceIdInfo()
        {
            DID = "0000000000000000";
            REA = 0;
            HP = 0;
            NL = 0;
            NA = "";
            PML = 0;
            PM = "";
            GL = 0;
            GN = "";
        }

        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                ASCIIEncoding asciiEncoding = new ASCIIEncoding();
                // The fixed header is 16-byte DID, 2-byte REA, 2-byte HP, then three
                // length-prefixed UTF-8 strings. With NL=2 and PML=3, GL is at 22+2+3=27 and GN
                // starts at 28.
                DID = asciiEncoding.GetString(pack, 0, 16);
                REA = CallBackForm.byteToUInt16(new byte[] { (byte)pack[16], (byte)pack[17] });
                HP = CallBackForm.byteToUInt16(new byte[] { (byte)pack[18], (byte)pack[19] });

                NL = (byte)pack[20];
                // Zero-length fields keep their prior values instead of being reset to empty.
                if (NL > 0)
                {
                    NA = Encoding.UTF8.GetString(pack, 21, NL);
                }
                PML = (byte)pack[21 + NL];
                if (PML > 0)
                {
                    PM = Encoding.UTF8.GetString(pack, 22 + NL, PML);
                }
                GL = (byte)pack[22 + NL + PML];
                if (GL > 0)
                {
                    GN = Encoding.UTF8.GetString(pack, 23 + NL + PML, GL);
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
            ASCIIEncoding asciiEncoding = new ASCIIEncoding();
            // DID is written unpadded, so it must encode to 16 ASCII bytes for the reader's fixed
            // offsets to hold.
            byte[] ids = asciiEncoding.GetBytes(DID);
            for (int i = 0; i < ids.Length; i++)
            {
                list.Add(ids[i]);
            }

            byte[] REA1 = CallBackForm.intToBytes2(REA);
            list.Add(REA1[0]);
            list.Add(REA1[1]);

            byte[] HP1 = CallBackForm.intToBytes2(HP);
            list.Add(HP1[0]);
            list.Add(HP1[1]);

            byte[] PN = Encoding.UTF8.GetBytes(NA);
            NL = (byte)PN.Length;
            list.Add(NL);
            for (int i = 0; i < PN.Length; i++)
            {
                list.Add(PN[i]);
            }
            byte[] ppi = Encoding.UTF8.GetBytes(PM);
            PML = (byte)ppi.Length;
            list.Add(PML);
            for (int i = 0; i < ppi.Length; i++)
            {
                list.Add(ppi[i]);
            }

            byte[] g = Encoding.UTF8.GetBytes(GN);
            // Unlike NL and PML, GL is not updated here. Only the written length byte reflects GN.
            list.Add((byte)g.Length);
            foreach (byte b in g)
            {
                list.Add(b);
            }

            return list.ToArray();
        }

    }
}

/*
 * Converts a device-info body to and from bytes: a 16-character ASCII DID, the 16-bit REA and HP
 * values, then three length-prefixed UTF-8 strings NA, PM and GN in that order. Each string's
 * offset depends on the lengths before it, so the parse reads each length byte first and uses it
 * to find the next field. CallBackForm converts the two 16-bit values in both directions.
 */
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
                DID = asciiEncoding.GetString(pack, 0, 16);
                REA = CallBackForm.byteToUInt16(new byte[] { pack[16], pack[17] });
                HP = CallBackForm.byteToUInt16(new byte[] { pack[18], pack[19] });

                // The fixed part ends at index 19, and NL is the first variable-length field.
                NL = pack[20];
                // A zero length skips the read and leaves the previous NA in place; PM and GN
                // follow the same rule.
                if (NL > 0)
                {
                    NA = Encoding.UTF8.GetString(pack, 21, NL);
                }
                // Example: NL 3, PML 2 and GL 4 put NA at 21–23, PML at 24, PM at 25–26, GL at 27
                // and GN at 28–31, 32 bytes in all.
                PML = pack[21 + NL];
                if (PML > 0)
                {
                    PM = Encoding.UTF8.GetString(pack, 22 + NL, PML);
                }
                GL = pack[22 + NL + PML];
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
            // DID is written with no length byte, so it must be 16 ASCII characters for the
            // reader's fixed offsets to hold.
            byte[] DIDbyte = asciiEncoding.GetBytes(DID);
            for (int i = 0; i < DIDbyte.Length; i++)
            {
                list.Add(DIDbyte[i]);
            }

            byte[] REA1 = CallBackForm.intToBytes2(REA);
            list.Add(REA1[0]);
            list.Add(REA1[1]);

            byte[] HP1 = CallBackForm.intToBytes2(HP);
            list.Add(HP1[0]);
            list.Add(HP1[1]);

            byte[] NAbyte = Encoding.UTF8.GetBytes(NA);
            NL = (byte)NAbyte.Length;
            list.Add(NL);
            for (int i = 0; i < NAbyte.Length; i++)
            {
                list.Add(NAbyte[i]);
            }
            byte[] PMbyte = Encoding.UTF8.GetBytes(PM);
            PML = (byte)PMbyte.Length;
            list.Add(PML);
            for (int i = 0; i < PMbyte.Length; i++)
            {
                list.Add(PMbyte[i]);
            }

            byte[] GNbyte = Encoding.UTF8.GetBytes(GN);
            // The GN length byte comes straight from the encoded bytes, and the GL field itself is
            // not assigned here.
            list.Add((byte)GNbyte.Length);
            foreach (byte b in GNbyte)
            {
                list.Add(b);
            }

            return list.ToArray();
        }

    }
}

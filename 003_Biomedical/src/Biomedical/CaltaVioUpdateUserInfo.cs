/*
 * Converts a user-info body to and from bytes: the 16-bit HP value, then NA and PM, each as a
 * length byte followed by UTF-8 bytes. The reader finds PM's length byte by way of NL, so both
 * lengths must match the bytes that follow them.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Biomedical
{
    public class CaltaVioUpdateUserInfo:IProtocalPackage
    {
        public UInt16 HP;
        public byte NL;
        public string NA;
        public byte PML;
        public String PM;

        public CaltaVioUpdateUserInfo()
        {
            HP = 0;
            NL = 0;
            NA = "";
            PML = 0;
            PM = "";
        }

        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                HP = CallBackForm.byteToUInt16(new byte[] { pack[0], pack[1] });

                NL = pack[2];
                // A zero length skips the read, so NA, and PM below, keep their previous values.
                if (NL > 0)
                {
                    NA = Encoding.UTF8.GetString(pack, 3, NL);
                }
                // Example: NL 4 and PML 2 put NA at 3–6, PML at 7 and PM at 8–9, 10 bytes in all;
                // a shorter pack returns false.
                PML = pack[3 + NL];
                if (PML > 0)
                {
                    PM = Encoding.UTF8.GetString(pack, 4 + NL, PML);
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

            byte[] HP1 = CallBackForm.intToBytes2(HP);
            list.Add(HP1[0]);
            list.Add(HP1[1]);

            byte[] na = Encoding.UTF8.GetBytes(NA);
            // NL and PML are recomputed from the encoded strings, so values set on them beforehand
            // are overwritten.
            NL = (byte)na.Length;
            list.Add(NL);
            for (int i = 0; i < na.Length; i++)
            {
                list.Add(na[i]);
            }
            byte[] ppm = Encoding.UTF8.GetBytes(PM);
            PML = (byte)ppm.Length;
            list.Add(PML);
            for (int i = 0; i < ppm.Length; i++)
            {
                list.Add(ppm[i]);
            }

            return list.ToArray();
        }

    }
}

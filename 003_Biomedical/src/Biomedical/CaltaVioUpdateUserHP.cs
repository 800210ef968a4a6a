/*
 * Converts a two-byte body holding the 16-bit HP value, using CallBackForm for the conversion in
 * both directions.
 */
using System;
using System.Collections.Generic;

namespace Biomedical
{
    public class CaltaVioUpdateUserHP:IProtocalPackage
    {
        public UInt16 HP;

        public CaltaVioUpdateUserHP()
        {
            HP = 0;
        }

        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                // A pack under two bytes throws, so the method returns false with HP unchanged;
                // extra bytes are ignored.
                HP = CallBackForm.byteToUInt16(new byte[] { pack[0], pack[1] });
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

            return list.ToArray();
        }

    }
}

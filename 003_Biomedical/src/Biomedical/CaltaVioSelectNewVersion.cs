/*
 * Converts a four-byte version query to and from bytes: NVT followed by the three LV bytes.
 */
using System;
using System.Windows.Forms;

namespace Biomedical
{
    public class CaltaVioSelectNewVersion : IProtocalPackage
    {
        public byte NVT;
        public byte[] LV;
        public string exmsg;


        public CaltaVioSelectNewVersion()
        {
            NVT = 0;
            LV = new byte[3];
        }

        /// <summary>
        /// A packet under 4 bytes records the exception in exmsg and returns false, and fields read
        /// before the failure keep their new values.
        /// </summary>
        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                NVT = pack[0];
                LV[0] = pack[1];
                LV[1] = pack[2];
                LV[2] = pack[3];
            }
            catch (Exception ex)
            {
                exmsg = ex.Message;
                return false;
            }
            return true;
        }

        public byte[] getAnalyzeMessagePackage()
        {
            return new byte[4] { NVT, LV[0], LV[1], LV[2] };
        }
    }
}

/*
 * Converts a request body holding the 16-bit ET value and the PSW and NA strings to and from
 * bytes. The layout is two ET bytes, a length byte with UTF-8 PSW, then a length byte with UTF-8
 * NA. Both methods use this layout, and CallBackForm handles the 16-bit conversion in each
 * direction.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Biomedical
{
    public class CaltaVioApplyTmpAccount:IProtocalPackage
    {
        public UInt16 ET;
        public byte PSL;
        public string PSW;
        public byte NL;
        public string NA;

        public string exmsg;

        public CaltaVioApplyTmpAccount()
        {
            PSL = 0;
            PSW = "";
            NL = 0;
            NA = "";
            ET = 0;
        }


        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                ET = CallBackForm.byteToUInt16(new byte[] { pack[0], pack[1] });
                PSL = pack[2];
                PSW = Encoding.UTF8.GetString(pack, 3, PSL);
                // Offsets shift by two for the ET bytes: with PSL 5 and NL 3, PSW fills 3–7, NL is
                // at 8 and NA fills 9–11, 12 bytes in all.
                NL = pack[PSL + 3];
                NA = Encoding.UTF8.GetString(pack, PSL + 4, NL);
                return true;
            }
            catch (Exception e)
            {
                // Any out-of-range read lands here, so the parse returns false and keeps the
                // message in exmsg.
                exmsg = e.Message;
            }
            return false;
        }

        public byte[] getAnalyzeMessagePackage()
        {
            List<byte> list = new List<byte>();
            byte[] ETbyte = CallBackForm.intToBytes2(ET);
            list.Add(ETbyte[0]);
            list.Add(ETbyte[1]);
            byte[] psw = Encoding.UTF8.GetBytes(PSW);
            PSL = (byte)psw.Length;
            list.Add(PSL);
            for (int i = 0; i < psw.Length; i++)
            {
                list.Add(psw[i]);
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

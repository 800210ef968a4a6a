/*
 * Converts a request body carrying the PSW and NA strings to and from bytes.
 * SetAnalyzeMessagePackage reads the same layout that getAnalyzeMessagePackage writes: a length
 * byte followed by UTF-8 bytes for PSW, then the same pair for NA. Each method sets PSL and NL, so
 * the length fields match the strings after either call.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Biomedical
{
    public class CaltaVioApplyRegisterAccount:IProtocalPackage
    {
        private byte PSL;
        public string PSW;

        private byte NL;

        public string NA;

        /// <summary>
        /// Holds the exception message from the last failed parse; a successful parse leaves it
        /// unchanged.
        /// </summary>
        public string exmsg;

        /// <summary>
        /// 客户请求注册ID
        /// </summary>
        public CaltaVioApplyRegisterAccount()
        {
            PSL = 0;
            PSW = "";
            NL = 0;
            NA = "";
        }


        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            // A pack too short for the lengths it declares throws inside the try, so the method
            // returns false and sets exmsg.
            try
            {
                PSL = pack[0];
                PSW = Encoding.UTF8.GetString(pack, 1, PSL);
                // NL sits right after the PSW bytes. Example: [3,a,b,c,2,x,y] gives PSW "abc", NL
                // at index 4 and NA "xy" from index 5.
                NL = pack[PSL + 1];
                NA = Encoding.UTF8.GetString(pack, PSL + 2, NL);
                return true;
            }
            catch (Exception e)
            {
                exmsg = e.Message;
            }
            return false;
        }

        public byte[] getAnalyzeMessagePackage()
        {
            List<byte> list = new List<byte>();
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

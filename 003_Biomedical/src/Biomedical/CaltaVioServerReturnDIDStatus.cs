using System;

using System.Collections.Generic;

using System.Text;

namespace Biomedical
{

    public class CaltaVioServerReturnDIDStatus : IProtocalPackage

    {

        public UInt16 REA;

        public string DID;

        public string exmsg;


        public bool SetAnalyzeMessagePackage(byte[] pack)

        {

            try

            {

                // After the two-byte REA, all remaining bytes are taken as the DID with no length
                // prefix. A 2-byte packet yields an empty DID, and one shorter than 2 fails.
                REA = CallBackForm.byteToUInt16(new byte[] { (byte)pack[0], (byte)pack[1] });

                byte[] b = new byte[pack.Length - 2];

                for (int a = 0; a < b.Length; a++)

                {

                    b[a] = (byte)pack[a + 2];

                }

                DID = Encoding.UTF8.GetString(b);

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

            List<byte> a = new List<byte>();
            byte[] b = CallBackForm.intToBytes2(REA);
            for (int i = 0; i < b.Length; i++)

            {

                a.Add(b[i]);

            }

            // Nothing follows the DID, so this must be the last field in the frame.
            byte[] c = Encoding.UTF8.GetBytes(DID);

            for (int i = 0; i < c.Length; i++)

            {

                a.Add(c[i]);

            }


            return a.ToArray();

        }


    }

}

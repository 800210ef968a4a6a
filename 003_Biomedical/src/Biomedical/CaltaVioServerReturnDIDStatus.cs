/*
 * Converts a body made of the 16-bit REA value followed by a DID string to and from bytes. The DID
 * has no length byte: it is every byte after the first two, decoded as UTF-8.
 */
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

                REA = CallBackForm.byteToUInt16(new byte[] { pack[0], pack[1] });

                // A pack under two bytes throws at the REA read, so the method returns false and
                // sets exmsg; a two-byte pack gives an empty DID.
                byte[] DIDbyte = new byte[pack.Length - 2];

                for (int i = 0; i < DIDbyte.Length; i++)

                {

                    DIDbyte[i] = pack[i + 2];

                }

                DID = Encoding.UTF8.GetString(DIDbyte);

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
            byte[] REAbyte = CallBackForm.intToBytes2(REA);
            for (int i = 0; i < REAbyte.Length; i++)

            {

                list.Add(REAbyte[i]);

            }

            // The class has no constructor, so DID has no default and must be assigned before this
            // call, since Encoding.GetBytes throws on null.
            byte[] DIDbyte = Encoding.UTF8.GetBytes(DID);

            for (int i = 0; i < DIDbyte.Length; i++)

            {

                list.Add(DIDbyte[i]);

            }


            return list.ToArray();

        }


    }

}

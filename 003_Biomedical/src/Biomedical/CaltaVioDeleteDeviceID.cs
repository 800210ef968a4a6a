/*
 * Carries a single DID string as the whole message body, written and read as plain ASCII with no
 * length prefix.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Biomedical
{
    public class CaltaVioDeleteDeviceID : IProtocalPackage
    {
        
        public string DID;


        public CaltaVioDeleteDeviceID()
        {
            DID = "0000000000000000";
        }

        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                ASCIIEncoding ascii = new ASCIIEncoding();
                // Reads exactly 16 bytes, so a shorter pack throws and the method returns false;
                // bytes past 16 are ignored.
                DID = ascii.GetString(pack, 0, 16);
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
            // Writes as many bytes as DID has characters, so DID must be 16 characters for the
            // parse above to read it back.
            byte[] did = ascii.GetBytes(DID);
            for (int i = 0; i < did.Length; i++)
            {
                list.Add(did[i]);
            }
            return list.ToArray();
        }

    }
}

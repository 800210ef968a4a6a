/*
 * Converts a list of 16-character ASCII entries to and from bytes: one count byte FC, then FC
 * entries of 16 bytes each, back to back. The writer takes FC from the list size, and the reader
 * uses FC to know how many entries to read.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Biomedical
{
    public class CaltaVioSelectOnLineStatus : IProtocalPackage
    {
        public byte FC;
        public List<string> FL;


        public CaltaVioSelectOnLineStatus()
        {
            FC = 0;
            FL = new List<string>();
        }

        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                ASCIIEncoding ascii = new ASCIIEncoding();
                FC = pack[0];
                for (int a = 0; a < FC; a++)
                {
                    byte[] buff = new byte[16];
                    for (int i = 0; i < 16; i++)
                    {
                        // Entry a starts at a*16+1, after the count byte; with FC 2 the entries
                        // fill 1–16 and 17–32, and a shorter pack throws and returns false.
                        buff[i] = pack[a*16 + i + 1];
                    }
                    // Entries are appended, so anything already in FL stays ahead of them.
                    FL.Add(ascii.GetString(buff));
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
            FC = (byte)FL.Count;
            list.Add(FC);
            ASCIIEncoding ascii = new ASCIIEncoding();
            for (int a = 0; a < FC; a++)
            {
                // Each entry is written as is, so it must be 16 characters to match the fixed
                // stride the reader uses.
                byte[] buff = ascii.GetBytes(FL[a]);
                for (int i = 0; i < buff.Length; i++)
                {
                    list.Add(buff[i]);
                }
            }
            return list.ToArray();
        }


    }
}

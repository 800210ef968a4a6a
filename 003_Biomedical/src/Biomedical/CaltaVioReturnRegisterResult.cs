/*
 * Holds two small fixed-size bodies. CaltaVioReturnRegisterResult is 18 bytes: two bytes for the
 * 16-bit RAE, converted by CallBackForm, then a 16-character ASCII NUI.
 * CaltaVioExceuteGetDataListId is a single REA byte.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Biomedical
{
    public class CaltaVioReturnRegisterResult : IProtocalPackage
    {
        public ushort RAE;
        public string NUI;

        public string exmsg;

        /// <summary>
        /// 给注册ID结果
        /// </summary>
        public CaltaVioReturnRegisterResult()
        {
            RAE = 0;
            NUI = "0000000000000000";
        }

        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                RAE = CallBackForm.byteToUInt16(new byte[] { pack[0], pack[1] });
                // A pack under 18 bytes throws here, and the catch turns that into false with the
                // message in exmsg.
                NUI = Encoding.ASCII.GetString(pack, 2, 16);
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
            byte[] RAEbyte = CallBackForm.intToBytes2(RAE);
            list.Add(RAEbyte[0]);
            list.Add(RAEbyte[1]);
            byte[] NUIID = Encoding.ASCII.GetBytes(NUI);
            // Copies exactly 16 bytes, so an NUI shorter than 16 characters throws here and a
            // longer one is cut to its first 16.
            for (int i = 0; i < 16; i++)
            {
                list.Add(NUIID[i]);
            }
            return list.ToArray();
        }

    }

    public class CaltaVioExceuteGetDataListId
    {
        public byte REA;

        public CaltaVioExceuteGetDataListId()
        {
            REA = 0;
        }

        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                // An empty pack throws on this index, so the method returns false and leaves REA
                // unchanged.
                REA = pack[0];
                return true;
            }
            catch
            {

            }

            return false;
        }

        public byte[] getAnalyzeMessagePackage()
        {
            return new byte[] { REA };
        }
    }
}

/*
 * Reads and writes a body that carries only the 2-byte result code REA, converted by byteToUInt16
 * on parse and intToBytes2 on build.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Biomedical
{
    /// <summary>
    /// Description of CaltaVioReturnPackageStatus.
    /// </summary>
    public class CaltaVioReturnPackageStatus:IProtocalPackage
    {
        #region 协议属性定义
        public ushort REA;//Ushort
        #endregion
        /// <summary>
        /// Private and only written, holding the message of a failed parse.
        /// </summary>
        private string exmsg;
        public CaltaVioReturnPackageStatus()
        {

        }
        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                // Only the first two bytes are read and extra bytes are ignored; fewer than two
                // throws, is caught, and returns false.
                REA = CallBackForm.byteToUInt16(new byte[] { pack[0], pack[1] });
                return true;
            }
            catch (Exception ex)
            {
                this.exmsg = ex.Message;
            }
            return false;
        }
        public byte[] getAnalyzeMessagePackage()
        {
            List<byte> byteList = new List<byte>();
            byte[] bytesREA = CallBackForm.intToBytes2(REA);
            for (int i = 0; i < bytesREA.Length; i++)
            {
                byteList.Add(bytesREA[i]);
            }
            return byteList.ToArray();
        }
    }
}

/*
 * Builds and unpacks the outer frame that wraps every body, with 30 bytes of overhead: start byte
 * 0x24, encryption flag PET, PUV (2 bytes), a 16-byte ASCII PUI, PO, PP, PR (2 bytes), body length
 * (2 bytes) at offsets 24-25, the body from offset 26, a 2-byte CRC, then end bytes 0x3C 0x2D.
 * SetAnalyzeMessagePackage scans a receive buffer for one valid frame, fills the fields and
 * returns the unused bytes so the caller can feed them back with later data. SetKey decrypts a
 * received encrypted body with TEA, and getAnalyzeMessagePackage encrypts an outgoing body when
 * PET is 1 and a key has been set.
 */
using System;
using System.Text;

namespace Biomedical
{
    public class CaltaVioProtocolPackage
    {
        #region 协议属性定义
        public byte PB;
        public byte PET;
        public ushort PUV;
        public string PUI;
        public byte PO;
        public byte PP;
        public ushort PR;
        public ushort PDL;
        public byte[] PD;
        public ushort PC;
        public byte[] PE;
        #endregion
        public string exmsg;
        public bool isAnalyzeSuccess = false;

        System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

        public CaltaVioProtocolPackage()
        {
            // The start byte and end bytes set here are the markers the parser requires.
            PB = 0x24;
            PET = 0x00;
            PUV = 0x00;
            PUI = "0000000000000000";
            PO = 0x00;
            PP = 0x00;
            PR = 0x0000;
            PDL = 0x0000;
            PD = new byte[PDL];
            PC = 0x0000;
            PE = new byte[] { 0x3C, 0x2D };

            isAnalyzeSuccess = false;
        }
        /// <summary>
        /// Key kept from SetKey; the builder uses it to encrypt while PET is 1.
        /// </summary>
        byte[] key;
        public void SetKey(byte[] k)
        {
            key = k;
            if (PET == 0x01 && key != null)
            {
                // A login-operation body is left as received even when flagged encrypted.
                if (PO != ProtocolOperator.OpLogin)
                {
                    if (PD.Length > 0)
                    {
                        // TEA works on 8-byte blocks, so a body whose length is not a multiple of
                        // 8 is left undecrypted.
                        if (PD.Length % 8 == 0)
                            PD = TeaClass.TEA_decrypt(PD, key);
                    }
                    // PET is cleared whether or not decryption ran, so calling SetKey again never
                    // decrypts twice.
                    PET = 0x00;//解密成功设置为非加密
                }
            }
        }
        public byte[] SetAnalyzeMessagePackage(byte[] pack)
        {
            isAnalyzeSuccess = false;
            // Fewer than 30 bytes cannot hold a frame, so the whole buffer goes back to wait for
            // more data.
            if (pack.Length < 30)
                return pack;
            int n = 0;
            // Tries each offset that still has room for the 30 fixed bytes.
            while (n <= pack.Length - 30)
            {
                if (pack[n] == 0x24)
                {

                    int l = CallBackForm.byteToUInt16(new byte[] { pack[n + 24], pack[n + 25] });
                    PDL = (ushort)l;
                    // Total frame size is body length plus 30; a 10-byte body means a 40-byte
                    // frame.
                    l += 30;
                    // An incomplete frame returns everything from its start byte on, so the caller
                    // can append the rest.
                    if (pack.Length - n < l)
                    {
                        byte[] tmpsurbs = new byte[pack.Length - n];
                        for (int i = 0; i < tmpsurbs.Length; i++)
                        {
                            tmpsurbs[i] = pack[n + i];
                        }
                        return tmpsurbs;
                    }
                    byte[] listl = new byte[l - 2];
                    Array.Copy(pack, n, listl, 0, listl.Length);
                    // The CRC runs over the first l-2 bytes, which include the stored check bytes;
                    // the frame is accepted only if this gives 0 and both end bytes match.
                    ushort crc = CallBackForm.CRC16(listl, listl.Length);
                    if (pack[n + l - 2] == 0x3C && pack[n + l - 1] == 0x2D && crc == 0)
                    {
                        PB = pack[n];
                        PET = pack[n + 1];
                        PUV = CallBackForm.byteToUInt16(new byte[] { pack[n + 2], pack[n + 3] });
                        byte[] tmpui = new byte[16];
                        for (int i = 0; i < 16; i++)
                        {
                            tmpui[i] = pack[i + n + 4];
                        }
                        PUI = encoding.GetString(tmpui);
                        PO = pack[n + 20];
                        PP = pack[n + 21];
                        PR = CallBackForm.byteToUInt16(new byte[] { pack[n + 22], pack[n + 23] });
                        PD = new byte[PDL];
                        for (int i = 0; i < PDL; i++)
                        {
                            PD[i] = pack[n + 26 + i];
                        }

                        // The received check value is not kept; PC stays 0 after parsing.
                        PC = 0x0000;
                        PE[0] = pack[n + 28 + PDL];
                        PE[1] = pack[n + 29 + PDL];
                        isAnalyzeSuccess = true;
                        // Bytes after the frame are returned; a 50-byte buffer with one 40-byte
                        // frame at offset 0 leaves 10.
                        byte[] LAST = new byte[pack.Length - PDL - 30 - n];
                        for (int i = 0; i < LAST.Length; i++)
                        {
                            LAST[i] = pack[n + 30 + PDL + i];
                        }
                        return LAST;
                    }
                    else
                    {
                        // A bad CRC or end marker discards only this start byte, and the scan
                        // resumes one byte later.
                        n++;
                    }
                }
                else
                {
                    n++;
                }
            }
            while (pack[n] != 0x24 && n < pack.Length - 1) n++;
            // If no start byte is left, n steps past the last byte and an empty array is returned,
            // dropping the scanned bytes.
            if (pack[n] != 0x24) n++;
            byte[] surbs = new byte[pack.Length - n];
            for (int i = 0; i < surbs.Length; i++)
            {
                surbs[i] = pack[n + i];
            }
            return surbs;
        }
        public byte[] getAnalyzeMessagePackage()
        {
            // The body is encrypted into a copy, so PD stays plain and a second build is the same.
            byte[] data = PD;
            if (PD != null)
            {
                if (PD.Length > 0)
                {
                    if (PET == 0x01 && key != null)
                        data = TeaClass.TEA_encrypt(PD, key);
                }
            }
            // A null body is treated as empty, which gives a 30-byte frame.
            if (PD == null)
            {
                PDL = 0;
                PD = new byte[0];
                data = PD;
            }
            // Length comes from the bytes actually sent, so an encrypted body's length is written
            // if it differs from PD's.
            PDL = (ushort)data.Length;
            byte[] c = new byte[PDL + 30];
            int i = 0;
            c[i++] = PB;
            c[i++] = PET;
            byte[] bytePUV = CallBackForm.intToBytes2(PUV);
            for (int j = 0; j < bytePUV.Length; j++)
            {
                c[i++] = bytePUV[j];
            }
            // Only the first 16 bytes of PUI are copied; a PUI that encodes to fewer than 16 bytes
            // throws here.
            byte[] bytePUI = encoding.GetBytes(PUI);
            for (int j = 0; j < 16; j++)
            {
                c[i++] = bytePUI[j];
            }
            c[i++] = PO;
            c[i++] = PP;
            byte[] bytePR = CallBackForm.intToBytes2(PR);
            for (int j = 0; j < bytePR.Length; j++)
            {
                c[i++] = bytePR[j];
            }
            byte[] bytePDL = CallBackForm.intToBytes2(PDL);
            for (int j = 0; j < bytePDL.Length; j++)
            {
                c[i++] = bytePDL[j];
            }
            for (int j = 0; j < PDL; j++)
            {
                c[i++] = data[j];
            }
            // The CRC covers header and body; on little-endian hosts BitConverter puts the low
            // byte first, so writing index 1 then 0 stores the high byte first.
            PC = CallBackForm.CRC16(c, i);
            byte[] bytePC = BitConverter.GetBytes(PC);
            c[i++] = bytePC[1];
            c[i++] = bytePC[0];
            c[i++] = PE[0];
            c[i++] = PE[1];
            return c;
        }
    }
}

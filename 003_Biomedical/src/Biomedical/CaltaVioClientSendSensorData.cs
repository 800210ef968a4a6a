/*
 * Carries a sensor data message: a 16-byte ASCII TUI, an 8-byte MST, a 2-byte STY, a one-byte
 * length SDL and then SDL payload bytes, after 27 header bytes. SetSd loads the payload from raw
 * bytes or a UTF-8 string and keeps SDL in step, and getSd returns a copy.
 * SetAnalyzeMessagePackage and getAnalyzeMessagePackage convert to and from the wire form, and
 * failures in parsing or SetSd leave their message in exmsg.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Biomedical
{
    // 发送传感器数据
    public class CaltaVioClientSendSensorData:IProtocalPackage
    {
        public string TUI;
        public UInt64 MST;
        public UInt16 STY;
        public byte SDL;
        public byte [] SD;

        public string exmsg;
        private ASCIIEncoding encoding = new ASCIIEncoding();

        public CaltaVioClientSendSensorData() 
        {
            TUI = "0000000000000000";
            STY = 0;
            SDL = 0;
            MST = 0;
            // SDL is 0 here, so SD starts as an empty array rather than null, and getSd and the
            // writer can run before any payload is set.
            SD = new byte[SDL];
        }

        /// <summary>
        /// Copies into a fresh SDL-sized array, so changes to the result do not reach SD.
        /// </summary>
        public byte[] getSd() 
        {
            byte[] b = new byte[SDL];
            SD.CopyTo(b, 0);
            return b;
        }

        public bool SetSd(byte [] mess)
        {
            try
            {
                SD = new byte[mess.Length];
                // SDL is the payload length cast to one byte, so it matches SD only for payloads
                // up to 255 bytes.
                SDL = (byte)mess.Length;
                mess.CopyTo(SD, 0);
                return true;
            }
            catch (System.Exception ex)
            {
                exmsg = ex.Message;
            }
            return false;
        }

        public bool SetSd(string mess)
        {
            try
            {
                byte[] buf = Encoding.UTF8.GetBytes(mess);
                SD = new byte[buf.Length];
                SDL = (byte)buf.Length;
                buf.CopyTo(SD, 0);
                return true;
            }
            catch (System.Exception ex)
            {
                exmsg = ex.Message;
            }
            return false;
        }

        public bool SetAnalyzeMessagePackage(byte[] pack)
        {
            try
            {
                TUI = encoding.GetString(pack, 0, 16);
                // MST goes through BitConverter and follows the machine's byte order, while STY
                // uses CallBackForm.byteToUInt16.
                MST = BitConverter.ToUInt64(pack,16);
                STY = CallBackForm.byteToUInt16(new byte[] { pack[24], pack[25] });
                SDL = pack[26];
                SD = new byte[SDL];
                for (int i = 0; i < SDL; ++i)
                {
                    SD[i] = pack[27 + i];
                }
                return true;
            }
            catch (System.Exception ex)
            {
                exmsg = ex.Message;
            }
            return false;
        }

        public byte[] getAnalyzeMessagePackage()
        {
            // SDL is recomputed from SD so the buffer size matches the bytes copied. A 5-byte
            // payload gives a 32-byte message.
            SDL = (byte)SD.Length;
            byte[] mlist = new byte[27 + SDL];
            int i = 0;
            byte[] TUIb = encoding.GetBytes(TUI);
            // Exactly 16 TUI bytes are copied, so TUI must encode to at least 16 ASCII bytes, and
            // any characters past the 16th are dropped.
            for (int j = 0; j < 16; ++j)
            {
                mlist[i++] = TUIb[j];
            }
            byte[] MSTb = BitConverter.GetBytes(MST);
            for (int j = 0; j < MSTb.Length; ++j)
            {
                mlist[i++] = MSTb[j];
            }
            byte[] STYb = CallBackForm.intToBytes2(STY);
            for (int j = 0; j < STYb.Length; ++j)
            {
                mlist[i++] = STYb[j];
            }
            mlist[i++] = SDL;
            for (int j = 0; j < SDL; ++j)
            {
                mlist[i++] = SD[j];
            }
            return mlist;
        }
    }

}

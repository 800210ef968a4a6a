using System;
using System.Text;

namespace Biomedical
{
    /// <summary>
    /// Byte helpers of the packet classes: numbers are written high byte first.
    /// </summary>
    public class CallBackForm
    {
        public static ushort byteToUInt16(byte[] b)
        {
            return (ushort)((b[0] << 8) | b[1]);
        }

        public static uint byteToUInt32(byte[] b)
        {
            return ((uint)b[0] << 24) | ((uint)b[1] << 16) | ((uint)b[2] << 8) | b[3];
        }

        public static byte[] intToBytes2(ushort n)
        {
            return new byte[] { (byte)(n >> 8), (byte)n };
        }

        public static byte[] intToBytes2(uint n)
        {
            return new byte[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n };
        }

        /// <summary>
        /// CRC-16 (polynomial 0x1021, start 0, no final XOR) over the first length bytes;
        /// data followed by its CRC high byte first gives 0.
        /// </summary>
        public static ushort CRC16(byte[] data, int length)
        {
            ushort crc = 0;
            for (int i = 0; i < length; i++)
            {
                crc ^= (ushort)(data[i] << 8);
                for (int j = 0; j < 8; j++)
                {
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
                }
            }
            return crc;
        }

        public static string getByteToHexString(byte[] bytes)
        {
            StringBuilder builder = new StringBuilder();
            foreach (byte b in bytes)
            {
                builder.Append(b.ToString("X2"));
            }
            return builder.ToString();
        }
    }
}

/*
 * Turns objects into JSON text with DataContractJsonSerializer and back again, and stores text in
 * files as hex digits rather than plain text. WriteFile encodes the text as UTF-8 and writes each
 * byte as two hex characters, and ReadFile undoes both steps with the private hex parser, so only
 * files written this way read back as the original text.
 */
using System;
using System.Text;
using System.Runtime.Serialization.Json;
using System.IO;

namespace CustomSeries
{
   public class JsonTools
    {
        public static string ObjectToJson(Object obj)
        {
            // The runtime type of obj picks the data contract, so obj must not be null.
            DataContractJsonSerializer jsonSer = new DataContractJsonSerializer(obj.GetType());
            MemoryStream stream = new MemoryStream();
            jsonSer.WriteObject(stream, obj);
            byte[] dataBytes = new byte[stream.Length];
            // Writing leaves the stream at its end, so it is rewound before the bytes are read
            // back out.
            stream.Position = 0;
            stream.Read(dataBytes, 0, (int)stream.Length);
            return System.Text.Encoding.UTF8.GetString(dataBytes);
        }
       /// <summary>
       /// 反序列化
       /// </summary>
        public static Object JsonToObject(string jsonString, object obj)
        {
            // Only the runtime type of obj is used; its contents are not read, and a new object is
            // returned.
            DataContractJsonSerializer deserializer = new DataContractJsonSerializer(obj.GetType());
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            return deserializer.ReadObject(memoryStream);
        }
       /// <summary>
       /// 写文件
       /// </summary>
        public static void WriteFile(string file,string text)
        {
            // A null or empty path or text writes nothing, so any existing file is left unchanged.
            if (string.IsNullOrEmpty(file) || string.IsNullOrEmpty(text))
                return;
            // Each UTF-8 byte becomes two uppercase hex digits, so "AB" is stored as "4142".
            File.WriteAllText(file, byteToHexStr(Encoding.UTF8.GetBytes(text)));
        }
       /// <summary>
       /// 16进制化后存储
       /// </summary>
       /// <param name="bytes"></param>
       /// <returns></returns>
        private static string byteToHexStr(byte[] bytes)
        {
            string returnStr = "";
            if (bytes != null)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    returnStr += bytes[i].ToString("X2");
                }
            }
            return returnStr;
        }
       /// <summary>
       /// 把16进制文件字符串恢复出来
       /// </summary>
       /// <param name="hstr"></param>
       /// <returns></returns>
        private static byte[] strToHexByte(string hstr)
        {
            try
            {
                // Spaces are dropped first; an odd length or a non-hex pair gives null.
                hstr = hstr.Replace(" ", "");
                if ((hstr.Length % 2) != 0)
                    return null;
                byte[] b = new byte[hstr.Length / 2];
                for (int i = 0; i < b.Length; i++)
                    b[i] = Convert.ToByte(hstr.Substring(i * 2, 2),16);
                return b;
            }
            catch (Exception)
            {
            }
            return null;
        }
       /// <summary>
       /// 读文件
       /// </summary>
        public static string ReadFile(string file)
        {
            if (string.IsNullOrEmpty(file))
                return "";
            // A missing file returns an empty string, just as an empty path does.
            if (!File.Exists(file))
                return "";
            return System.Text.Encoding.UTF8.GetString(strToHexByte(File.ReadAllText(file)));
        
        }
    }
}

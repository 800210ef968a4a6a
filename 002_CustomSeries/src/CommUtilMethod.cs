/*
 * Converts the parameter objects to bytes with BinaryFormatter and back, and stores those bytes as
 * a file at key + "\\" + name. Saving is ObjectToBytes then SetRegistryData; loading is
 * GetRegistryData then BytesToObject, whose binder lets only SereiesParameters and
 * BarocdeParamters come back. The constants are the file names used for each saved set.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace CustomSeries
{
    class CommUtilMethod
    {
        public const string serialFileName = "SerialPort";
        /// <summary>
        /// File names for the four barcode parameter sets; SaveParamters picks one per eBarCodeType
        /// value.
        /// </summary>
        public const string ccid_id = "barcodeparamters_ccid_id";
        public const string imei_id = "barcodeparamters_imei_id";
        public const string mcu_id = "barcodeparamters_mcu_id";
        public const string bbid_id = "barcodeparamters_bb_id";

        /// <summary>
        /// 只允许反序列化参数类
        /// </summary>
        private sealed class ParamTypeBinder : SerializationBinder
        {
            /// <summary>
            /// Compares only the full type name, not assemblyName; any other type makes Deserialize
            /// fail with SerializationException instead of creating an object.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(SereiesParameters).FullName)
                    return typeof(SereiesParameters);
                if (typeName == typeof(BarocdeParamters).FullName)
                    return typeof(BarocdeParamters);
                throw new SerializationException("Type not allowed: " + typeName);
            }
        }

        //对象转换字节数组
        public static byte[] ObjectToBytes(object obj)//将object 转换为byte型
        {
            using (MemoryStream ms = new MemoryStream())
            {
                IFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                // ToArray copies the written bytes out before the using block disposes the stream.
                return ms.ToArray();
            }
        }

        //字节数组转换对象
        public static object BytesToObject(byte[] Bytes) //将byte转换为类对象
        {
            using (MemoryStream ms = new MemoryStream(Bytes))
            {
                IFormatter formatter = new BinaryFormatter();
                formatter.Binder = new ParamTypeBinder();
                return formatter.Deserialize(ms);
            }
        }

        /// <summary>
        /// 写入参数到配置文件
        /// </summary>
        /// <param name="key">文件夹名</param>
        /// <param name="name">文件名称</param>
        /// <param name="array">写入数据</param>
        public static void SetRegistryData(string key, string name, byte[] array)
        {
            // FileMode.Create truncates an existing file, so it ends up holding exactly array; the
            // folder in key must already exist.
            FileStream fs = new FileStream(key + "\\" + name, FileMode.Create);

            fs.Write(array, 0, array.Length);

            fs.Close();
        }

        /// <summary>
        /// 获取配置文件数据
        /// </summary>
        /// <param name="key">文件夹名</param>
        /// <param name="name">文件名</param>
        /// <returns></returns>
        public static byte[] GetRegistryData(string key, string name)
        {
            // A missing file gives null, which SaveParamters passes on to its callers as no saved
            // settings.
            if (!File.Exists(key + "\\" + name))
            {
                return null;
            }
            FileStream fs = new FileStream(key + "\\" + name, FileMode.Open);

            long fileLength = fs.Length;
            byte[] dataArray = new byte[fileLength];
            fs.Read(dataArray, 0, dataArray.Length);
            fs.Close();

            return dataArray;
        }
    }
}

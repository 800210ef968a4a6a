/*
 * Saves and loads the serial-port settings and four barcode parameter sets as files in the
 * process's current directory, using CommUtilMethod for serialization and file access. Each write
 * overwrites its file; each read returns null when the file is missing, and otherwise deserializes
 * and casts. An eBarCodeType value picks which barcode file is used, with the same mapping on
 * write and read. Because Environment.CurrentDirectory is read at each call, the files move if the
 * working directory changes.
 */
using System;

namespace CustomSeries
{
    public class SaveParamters
    {
        /// <summary>
        /// 写入到配置文件
        /// </summary>
        /// <param name="sp"></param>
        public static void WriteToRegedit(SereiesParameters sp)
        {
            try
            {
                // A null argument writes nothing, leaving any earlier saved file as it was.
                if (sp == null)
                    return;

                // An exception from serializing or writing goes on to the caller, so a failed save
                // is not taken for a saved one.
                byte[] arry = CommUtilMethod.ObjectToBytes(sp);

                CommUtilMethod.SetRegistryData(Environment.CurrentDirectory, CommUtilMethod.serialFileName, arry);
            }
            catch (Exception)
            {
                // throw; rethrows with the original stack trace.
                throw;
            }
        }
        /// <summary>
        /// 从配置文件中读取串口参数
        /// </summary>
        /// <returns></returns>
        public static SereiesParameters GetParamtersFromRegedit()
        {
            byte[] arry = CommUtilMethod.GetRegistryData(Environment.CurrentDirectory, CommUtilMethod.serialFileName);
            if (arry == null)
                return null;

            // A file holding a BarocdeParamters deserializes but fails this cast with
            // InvalidCastException.
            return (SereiesParameters)CommUtilMethod.BytesToObject(arry);
        }
        /// <summary>
        /// 写入到配置文件
        /// </summary>
        /// <param name="bp"></param>
        public static void WriteToRegedit(BarocdeParamters bp, eBarCodeType eType)
        {
            try
            {
                if (bp == null)
                    return;

                byte[] arry = CommUtilMethod.ObjectToBytes(bp);
                // An eType value with no case writes nothing and returns without error.
                switch (eType)
                {
                    case eBarCodeType.mccid_id:
                        // For example, mimei_id writes to barcodeparamters_imei_id in the current
                        // directory.
                        CommUtilMethod.SetRegistryData(Environment.CurrentDirectory, CommUtilMethod.ccid_id, arry);
                        break;
                    case eBarCodeType.mimei_id:
                        CommUtilMethod.SetRegistryData(Environment.CurrentDirectory, CommUtilMethod.imei_id, arry);
                        break;
                    case eBarCodeType.mmcu_id:
                        CommUtilMethod.SetRegistryData(Environment.CurrentDirectory, CommUtilMethod.mcu_id, arry);
                        break;
                    case eBarCodeType.bb_id:
                        CommUtilMethod.SetRegistryData(Environment.CurrentDirectory, CommUtilMethod.bbid_id, arry);
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 从配置文件中读取条码打印机参数
        /// </summary>
        /// <returns></returns>
        public static BarocdeParamters GetBarCodeParamtersFromRegedit(eBarCodeType eType)
        {
            byte[] arry = null;
            switch (eType)
            {
                case eBarCodeType.mccid_id:
                    arry = CommUtilMethod.GetRegistryData(Environment.CurrentDirectory, CommUtilMethod.ccid_id);
                    break;
                case eBarCodeType.mimei_id:
                    arry = CommUtilMethod.GetRegistryData(Environment.CurrentDirectory, CommUtilMethod.imei_id);
                    break;
                case eBarCodeType.mmcu_id:
                    arry = CommUtilMethod.GetRegistryData(Environment.CurrentDirectory, CommUtilMethod.mcu_id);
                    break;
                case eBarCodeType.bb_id:
                    arry = CommUtilMethod.GetRegistryData(Environment.CurrentDirectory, CommUtilMethod.bbid_id);
                    break;
            }

            // Null here means either the chosen file is missing or eType matched no case.
            if (arry == null)
                return null;

            // Types other than the two parameter classes are refused by the binder, so a wrong
            // file raises SerializationException or InvalidCastException.
            return (BarocdeParamters)CommUtilMethod.BytesToObject(arry);
        }
    }
}

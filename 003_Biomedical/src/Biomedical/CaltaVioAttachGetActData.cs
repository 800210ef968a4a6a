/*
 * Loads a tab-separated text file into CaltaVioImmediateModelSensorRequestData objects, one per
 * non-blank line. The first four columns supply SUI, SUIP, STY and SI, and any further columns are
 * ignored.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.IO;

namespace Biomedical
{
    public class CaltaVioAttachGetActData
    {
        /// <summary>
        /// A line with fewer than four columns or unparsable numbers shows a message box with its
        /// 1-based line number and makes the whole call return null, dropping rows already read.
        /// SUIPL is left at 0 because the writer recomputes it.
        /// </summary>
        public static List<CaltaVioImmediateModelSensorRequestData> getAttachGetActSensorData(string fullpath)
        {
            List<CaltaVioImmediateModelSensorRequestData> list 
                = new List<CaltaVioImmediateModelSensorRequestData>();
            string [] lines = File.ReadAllLines(fullpath);
            if (lines == null) return null;
            for (int i = 0; i < lines.Length; ++i)
            {
                if (lines[i].Trim().Equals(""))continue;
                string[] s = lines[i].Split('\t');
                try
                {
                    CaltaVioImmediateModelSensorRequestData data = new CaltaVioImmediateModelSensorRequestData();
                    data.SUI = s[0];
                    data.SUIP = s[1];
                    data.STY = UInt16.Parse(s[2]);
                    data.SI = UInt32.Parse(s[3]);
                    list.Add(data);
                }
                catch (Exception )
                {
                    MessageBox.Show("第" + (i + 1).ToString() + "行格式错误");
                    return null;
                }
            }
            return list;
        }
    }
}

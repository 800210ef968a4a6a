/*
 * Turns raw bytes read from a serial port into text lines that end in CR LF. Any incomplete tail
 * is kept between reads, so a line split across two reads is joined again. One shared instance
 * holds that tail, so all callers reading through it share one line state. Clear drops the tail
 * and the row list, so a new session does not start with half a line.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace CustomSeries
{
    public class AnalysisVirComData
    {
        private static AnalysisVirComData _instance;

        private static readonly object _lock = new object();

        /// <summary>
        /// Read target: one call takes at most this many bytes, and the array is reused on every
        /// call.
        /// </summary>
        public byte[] Buffers = new byte[300000];

        /// <summary>
        /// Bytes after the last CR LF seen so far. They are put in front of the next read.
        /// </summary>
        public List<byte> remainsData = new List<byte>();

        public List<string> AnalysisDataRow = new List<string>();

        private List<byte[]> tmpData = new List<byte[]>();

        private readonly byte[] split = new byte[] { 0x0D, 0x0A };

        public static AnalysisVirComData Instance
        {
            get
            {
                // Double-Checked Locking
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                        {
                            _instance = new AnalysisVirComData();
                        }
                    }
                }

                return _instance;
            }
        }

        private AnalysisVirComData()
        {
        }

        public void Clear()
        {
            remainsData.Clear();
            AnalysisDataRow.Clear();
        }

        /// <summary>
        /// Returns each complete line with its CR LF kept, decoded with the system default
        /// encoding. It returns null when nothing was read or any step throws, and an empty array
        /// when no line finished. Example: tail AB, read C CR LF D gives one line ABC CR LF and
        /// leaves D as the tail.
        /// </summary>
        public string[] GetDataRow(SerialPort sp)
        {
            try
            {
                this.tmpData.Clear();
                int readCount = sp.Read(this.Buffers, 0, this.Buffers.Length);
                

                if (readCount < 1)
                {
                    return null;
                }

                List<byte> recvData = new List<byte>();

                foreach (byte b in this.remainsData.ToArray())
                {
                    recvData.Add(b);
                }

                remainsData.Clear();

                for (int i = 0; i < readCount; i++)
                {
                    recvData.Add(this.Buffers[i]);
                }

                for (int i = 0; i < recvData.Count; i++)
                {
                    // A CR as the very last byte fails the bounds check and stays in the tail, so
                    // a CR LF split across two reads still matches on the next call.
                    if (recvData[i] == this.split[0] && i < recvData.Count - 1 && recvData[i + 1] == this.split[1])
                    {
                        remainsData.Add(this.split[0]);
                        remainsData.Add(this.split[1]);
                        tmpData.Add(remainsData.ToArray());
                        remainsData.Clear();
                        // Skips the LF already matched with the CR.
                        i++;
                    }
                    else
                    {
                        remainsData.Add(recvData[i]);
                    }
                }

                List<string> dataRow = new List<string>();
                foreach (byte[] line in this.tmpData.ToArray())
                {
                    if (line == null || line.Length < 1)
                    {
                        continue;
                    }
                    dataRow.Add(Encoding.Default.GetString(line));
                }

                return dataRow.ToArray();
            }
            catch (Exception)
            {
            }

            return null;

        }


    }
}

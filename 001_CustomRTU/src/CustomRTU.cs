/*
 * Declares a bool-returning callback taking a byte array plus a command-style value.
 */
using System.Windows.Forms;
using System.IO.Ports;

namespace CustomRTU
{
    public delegate bool DCallBack(byte[] bt, eCommandStyle st);

    public enum eCommandStyle
    {
        /// <summary>
        /// Zero is the default; later members number 1 through 4.
        /// </summary>
        eNone = 0,
        eAutoForm,
        eAutoClr,
        eAutoCFG,
        eAutoRTU
    }
}

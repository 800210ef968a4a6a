/*
 * Declares static entry points into the native library tsclib.dll, one per exported function of
 * the same name, so managed code can open a port, send raw commands, lay out text and barcodes,
 * and print. Parameters are passed as given, strings marshaled by default as ANSI, and each int
 * result is returned to the caller unchanged.
 */
using System.Runtime.InteropServices;

namespace BriteVan
{
    public class TSCLib
    {
        /// <summary>
        /// Windows matches DLL names without regard to case, so this resolves to the same
        /// tsclib.dll as the others.
        /// </summary>
        [DllImport("TSCLib.dll")]
        public static extern int openport(string param);

        [DllImport("tsclib.dll")]
        public static extern int closeport();

        [DllImport("tsclib.dll")]
        public static extern int sendcommand(string cmd);

        [DllImport("tsclib.dll")]
        public static extern int setup(string a, string b, string c, string d, string e, string f, string g);

        [DllImport("tsclib.dll")]
        public static extern int downloadpcx(string filename, string image_name);

        /// <summary>
        /// All nine barcode arguments travel as strings, numbers included.
        /// </summary>
        [DllImport("tsclib.dll")]
        public static extern int barcode(string a, string b, string c, string d, string e, string f, string g, string h, string i);

        [DllImport("tsclib.dll")]
        public static extern int printerfont(string a, string b, string c, string d, string e, string g, string h);

        [DllImport("tsclib.dll")]
        public static extern int clearbuffer();

        [DllImport("tsclib.dll")]
        public static extern int printlabel(string sa, string sb);

        [DllImport("tsclib.dll")]
        public static extern int formfeed();

        [DllImport("tsclib.dll")]
        public static extern int nobackfeed();

        /// <summary>
        /// A bool return is marshaled by default from a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("tsclib.dll")]
        public static extern bool isready();

        /// <summary>
        /// Unlike most entries, position, height, rotation, style and underline are passed as ints,
        /// with only the face name and text as strings.
        /// </summary>
        [DllImport("tsclib.dll")]
        public static extern int windowsfont(int x, int y, int fontheight, int rotation, int fontstyle, int fontunderline, string szFaceName, string content);

        [DllImport("tsclib.dll")]
        public static extern int about();
    }
}

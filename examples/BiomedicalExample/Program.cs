// Example: opens the Biomedical register dialog (apply for a BB number); App.config points it at
// the device-cloud stand-in on 127.0.0.1 (stubs/DeviceCloudServer).
using System;
using System.Windows.Forms;
using Biomedical;

namespace BiomedicalExample
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new register());
        }
    }
}

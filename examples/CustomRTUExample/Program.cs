using System;
using System.Windows.Forms;
using CustomRTU;

namespace CustomRTUExample
{
    /// <summary>
    /// Shows one GPIO pin row; 设置 prints the command it builds.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Form form = new Form { Text = "CustomRTU", Width = 520, Height = 90 };
            UserControlDianPinItem item = new UserControlDianPinItem { Dock = DockStyle.Fill };
            form.Controls.Add(item);
            item.IDX = 2;
            item.SendCommand = text => Console.Write(text);
            Application.Run(form);
        }
    }
}

/*
 * Enables visual styles and runs the ISP_GUI form until it closes.
 */
using System;
using System.Windows.Forms;

namespace RalroNor
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new ISP_GUI());
        }
    }
}

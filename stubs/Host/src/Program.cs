// Stand-in for the host IDE's start: the program loads the plug-in as the IDE does and opens the
// project or project group named on its command line.
using System;
using System.Windows.Forms;

namespace Elrevia.Studio.Host
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            HostWindow window = new HostWindow();
            try
            {
                window.Start(args.Length > 0 ? args[0] : null);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                MessageBox.Show(e.Message, "Host");
                return 1;
            }
            Application.Run(window);
            return 0;
        }
    }
}

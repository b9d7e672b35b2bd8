/*
 * Starts the Windows Forms application with a configuration loaded once, handling first-run setup
 * before the main window is built.
 */
using System;
using System.Windows.Forms;
using fenmeTo.Forms;

namespace fenmeTo
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(LoadConfig()));
        }

        // Încarcă configurarea; la prima rulare înregistrează pornirea cu Windows, dacă este cerută
        internal static AppConfig LoadConfig()
        {
            AppConfig config = AppConfig.Load();
            if (config.IsFirstRun)
            {
                if (config.StartWithWindows)
                {
                    AutoRun.Register();
                }
                // Saving the cleared flag means registration happens only on the first run; later
                // loads skip this block.
                config.IsFirstRun = false;
                config.Save();
            }
            return config;
        }
    }
}

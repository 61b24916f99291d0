/*
 * Starts the Windows Forms app as a single instance. When another instance is already running,
 * this launch exits, bringing that instance forward unless started with /background. Otherwise it
 * upgrades saved settings if flagged, sets the UI culture from settings and runs MainForm, passing
 * false for a background start. It releases the single-instance hold once the form loop ends.
 */
using System;
using System.Windows.Forms;
using Notation.Properties;
using System.Threading;
using System.Globalization;

namespace Notation
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if(!SingleInstance.Start())
            {
                if (!IsRunOnBackground(args))
                {
                    SingleInstance.ShowFirstInstance();
                }
                return;
            }
            if (Settings.Default.UpgradeRequired)
            {
                UpgradeSettings();
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            ApplyProgramLanguage();
            if (IsRunOnBackground(args))
            {
                Application.Run(new MainForm(false));
            }
            else
            {
                Application.Run(new MainForm(true));
            }

            SingleInstance.Stop();
        }

        private static void UpgradeSettings()
        {
            Settings.Default.Upgrade();
            // Clearing the flag and saving stops Upgrade from copying earlier settings again on
            // later starts.
            Settings.Default.UpgradeRequired = false;
            Settings.Default.Save();
        }

        private static bool IsRunOnBackground(string[] args)
        {
            // Only the first argument is checked, ignoring case.
            return args.Length > 0 && args[0].Equals("/background", StringComparison.OrdinalIgnoreCase);
        }

        private static void ApplyProgramLanguage()
        {
            var selectedLanguage = Settings.Default.UiLanguage;
            // An empty value or Auto keeps the system UI culture; any other value must be a valid
            // culture name or the CultureInfo constructor throws.
            if (!string.IsNullOrEmpty(selectedLanguage) && 
                !selectedLanguage.Equals("Auto", StringComparison.OrdinalIgnoreCase))
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(selectedLanguage);
            }
        }
    }
}

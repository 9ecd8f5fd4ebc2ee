using System;
using System.Net;
using System.Windows;
using AbSettings;
using MusicExtractor.Controls.Forms;

namespace MusicExtractor
{
    /// <summary>
    /// The program's start: the splash, the trial window as a dialog, then the main window.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            Resources["static_C"] = C.Instance;

            // The program stays alive between these windows (ShutdownMode in App.xaml).
            SplashWindow.ShowPreloader();
            var testversionWindow = new TestversionWindow();
            SplashWindow.CloseForm();
            testversionWindow.ShowDialog();
            // An expired trial ends the program here, whichever way its window was closed.
            if (testversionWindow.IsExpired)
            {
                Shutdown();
                return;
            }

            var mainWindow = new MainWindow();
            MainWindow = mainWindow;
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            mainWindow.Show();
        }

        /// <summary>
        /// Reads the newest version's number from UpdateUrl and tells whether it is newer than
        /// this one. A failure is logged and told; silent tells nothing but a newer version.
        /// </summary>
        public static void CheckForUpdates(bool silent)
        {
            try
            {
                string newest;
                using (var client = new WebClient())
                {
                    newest = client.DownloadString(MusicExtractor.Properties.Settings.Default.UpdateUrl).Trim();
                }
                if (new Version(newest) > new Version(G.S.AppVersion))
                    MessageBox.Show(string.Format(C.L.UpdateAvailable, newest), C.L.UpdateCheckTitle);
                else if (!silent)
                    MessageBox.Show(C.L.NoUpdateAvailable, C.L.UpdateCheckTitle);
            }
            catch (Exception exception)
            {
                G.log("Update check failed! " + exception);
                if (!silent)
                    MessageBox.Show(C.L.UpdateCheckFailed, C.L.UpdateCheckTitle);
            }
        }
    }
}

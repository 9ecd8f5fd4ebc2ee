using System.Windows;
using System.Threading;
using System.Windows.Threading;

namespace MusicExtractor.Controls.Forms
{
    /// <summary>
    /// Interaction logic for SplashWindow.xaml
    /// </summary>
    public partial class SplashWindow : Window
    {
        public static Thread mThread;

        public static SplashWindow WindowLoading
        {
            get;
            private set;
        }

        public SplashWindow()
        {
            InitializeComponent();
        }

        static void ShowForm()
        {
            WindowLoading = new SplashWindow();
            WindowLoading.Show();
        }

        public static void CloseForm()
        {
            if (WindowLoading == null)
                return;

            WindowLoading.Close();
            WindowLoading = null;
        }

        public static void ShowPreloader()
        {
            if (WindowLoading != null)
                return;

            mThread = new Thread(new ThreadStart(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(Dispatcher.CurrentDispatcher));

                WindowLoading = new SplashWindow();
                WindowLoading.Closed += (s, e) => Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                WindowLoading.Show();
                Dispatcher.Run();
            }));

            ShowForm();
        }

    }
}

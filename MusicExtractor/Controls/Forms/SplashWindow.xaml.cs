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

        public static void CloseForm()
        {
            if (WindowLoading == null)
                return;

            // The splash belongs to its own thread, so it is closed there.
            WindowLoading.Dispatcher.Invoke(() => WindowLoading.Close());
            WindowLoading = null;
        }

        public static void ShowPreloader()
        {
            if (WindowLoading != null)
                return;

            var shown = new ManualResetEventSlim();
            mThread = new Thread(new ThreadStart(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(Dispatcher.CurrentDispatcher));

                WindowLoading = new SplashWindow();
                WindowLoading.Closed += (s, e) => Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                WindowLoading.Show();
                shown.Set();
                Dispatcher.Run();
            }));

            // The splash runs on its own STA thread, so it keeps painting while the caller works;
            // the caller waits until it is shown, so CloseForm finds it.
            mThread.SetApartmentState(ApartmentState.STA);
            mThread.IsBackground = true;
            mThread.Start();
            shown.Wait();
        }

    }
}

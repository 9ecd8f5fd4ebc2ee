using System.Windows;
using System.Windows.Input;
using MusicExtractor.Controls.Forms;
using MusicExtractor.ViewModel;

namespace MusicExtractor
{
    /// <summary>
    /// The main window: a header that drags it, with the settings and close buttons, and the
    /// MainView below.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The program's other windows take it as their owner.
        /// </summary>
        public static MainWindow Handle;

        public MainWindow()
        {
            InitializeComponent();
            Handle = this;
            View.DataContext = new MainViewModel();
        }

        private void OnMoveWindow(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }

        private void OnSettings(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            new SettingsWindow().ShowDialog();
        }

        private void OnClose(object sender, MouseButtonEventArgs e)
        {
            Application.Current.Shutdown();
        }
    }
}

/*
 * Shows the window that appears after an extraction and holds the path of the produced file. The
 * constructor stores the path, stores itself in the static Handle and makes the header draggable.
 * The close, move and show-file handlers all act on Handle, the most recently constructed
 * instance. Showing the file opens Explorer with that file selected and then closes the window,
 * but only if the file exists and is not empty.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.IO;
using MusicExtractor.ViewModel;
using MusicExtractor.Utils;
using System.Diagnostics;

namespace MusicExtractor.Controls.Forms
{
    /// <summary>
    /// Interaction logic for EndExtractionWindow.xaml
    /// </summary>
    public partial class EndExtractionWindow : Window
    {
        /// <summary>
        /// Set by each constructor, so with two instances open it refers to the later one.
        /// </summary>
        public static EndExtractionWindow Handle = null;

        public string PathToPlay { get; set; }

        public VideopanelViewmodel ViewModel { get; set; }

        #region constructor

        public EndExtractionWindow(string pathToPlay)
        {
            InitializeComponent();
            this.PathToPlay = pathToPlay;

            Handle = this;

            Header.MouseLeftButtonDown += new MouseButtonEventHandler(this.OnMoveWindow);
            this.Owner = MainWindow.Handle;
        }

        #endregion

        #region Move window
        private void OnMoveWindow(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Dragging is skipped while maximized, minimized or inactive. DragMove throws
                // unless the left button is down, which the next check guards against.
                if (Handle.WindowState != WindowState.Normal || !Handle.IsActive)
                    return;
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    Handle.DragMove();
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("DragMoveFail" + ex);
            }
        }
        #endregion

        #region show file button

        private void OnShowFile_Click(object sender, RoutedEventArgs e)
        {
            FileInfo fileInfo = new FileInfo(PathToPlay);
            // A missing or zero-length file shows a message instead. A null or empty PathToPlay
            // makes the FileInfo constructor throw.
            if (fileInfo.Exists && fileInfo.Length > 0)
            {
                // The quotes keep a path that contains spaces as one argument to the /select
                // switch.
                Process.Start("explorer.exe", "/select,\"" + this.PathToPlay + "\"");
                Handle.Close();
            }
            else
            {
                MessageBox.Show(Utils.Language.Instance.ExtractedfileNotfound, Utils.Language.Instance.CompressedfileNotfoundHint);
            }
        }

        #endregion

        private void NotificationWindow_Loaded(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Every branch divides by 1024 twice in float arithmetic, so 5242880 bytes gives 5.0. A
        /// value whose decimal form is longer than 12 characters matches no branch and returns 0.
        /// </summary>
        private double ConvertBytesToMegabytes(long bytes)
        {
            int length = bytes.ToString().Length;

            double megaBytes = 0.0;

            if (length <= 6)
            {
                megaBytes = (bytes / 1024f) / 1024f;
            }
            else if (length > 6 && length <= 9)
            {
                megaBytes = (bytes / 1024f) / 1024f;
            }
            else if (length > 9 && length <= 12)
            {
                megaBytes = (bytes / 1024f) / 1024f;
            }
            return megaBytes;
        }

        private void OnClose(object sender, MouseButtonEventArgs e)
        {
            Handle.Close();
        }

        private void ChangeCursor(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void ChangeCursorBack(object sender, MouseEventArgs e)
        {
            if(this.Cursor == Cursors.Hand)
                this.Cursor = Cursors.Arrow;
        }
    }
}

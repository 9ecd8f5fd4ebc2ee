using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AbSettings;
using MusicExtractor.Handler;
using MusicExtractor.ViewModel;
using UserControl = System.Windows.Controls.UserControl;

namespace MusicExtractor.Controls
{
    /// <summary>
    /// Interaktionslogik für MainView.xaml
    /// </summary>
    public partial class MainView : UserControl
    {
        /// <summary>
        /// Folder that holds one working subfolder per added video; it is created on demand before
        /// any video is added. It is read from C.ProgramDefaultDirectory at each use, so a folder chosen in
        /// the settings is used at once.
        /// </summary>
        private static string _programDir => C.ProgramDefaultDirectory;
        /// <summary>
        /// Static handles let MainHandler reach these controls; they point at the most recently
        /// constructed MainView.
        /// </summary>
        public static StackPanel VideoPanelCont;
        public static Button AddButton;
        public static TextBlock AddButtonText;
        public static Button CompressButton;

        public MainView()
        {
            InitializeComponent();

            GetMainViewElements();
        }
        /// <summary>
        /// Get some control elements from the XAML
        /// </summary>
        private void GetMainViewElements()
        {
            // Must run after InitializeComponent, since the named XAML fields are null until then.
            AddButton = this.AddBtn;
            AddButtonText = this.AddBtnText;
            CompressButton = this.ExtractBtn;
            VideoPanelCont = this.VideoStack; 
        }
        /// <summary>
        /// Handle drag'n'drop enter
        /// </summary>
        private void OnDragEnter(object sender, DragEventArgs e)
        {          
            // Only one video may be loaded at a time, so drops are refused once AddedVideos holds
            // an entry.
            if (e.Data.GetDataPresent(DataFormats.FileDrop) && C.AddedVideos.Count==0)
            {
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
        }
        /// <summary>
        /// Handle drag'n'drop over
        /// </summary>
        private void OnDragOver(object sender, DragEventArgs e)
        {
        }
        /// <summary>
        /// Handle drag'n'drop drop
        /// </summary>
        private void OnDrop(object sender, DragEventArgs e)
        {
            try
            {
                if (C.AddedVideos.Count == 0)
                {
                    if (!Directory.Exists(_programDir))
                    {
                        Directory.CreateDirectory(_programDir);
                    }
                    // The stack starts with exactly the two buttons; a third child means a video
                    // panel is already shown.
                    if (VideoPanelCont.Children.Count == 2)
                    {
                        // Only the first dropped file is used; any further files in the same drop
                        // are ignored.
                        var arr = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                        // The dropped path is used as it is, so a '#' or '%' in it stays part of
                        // the name.
                        var filePath = arr[0];
                        var filename = Path.GetFileName(filePath);
                        MainHandler.AddVideo(filename, filePath);
                    }
                }
            }
            catch (Exception exception)
            {
                // The FileDrop data is a string array; its paths are logged.
                G.log("Could not drop the file: " + string.Join(", ", e.Data.GetData(DataFormats.FileDrop, false) as string[] ?? new string[0]) + " Exception: " + exception);
            }
        }
    }
}

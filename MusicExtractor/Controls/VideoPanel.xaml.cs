/*
 * Code-behind for the panel that shows one added video and its extraction progress. Its
 * constructor puts the panel's progress elements into static fields, so other code can reach the
 * newest panel without holding a reference to it, and its remove handler takes the video back out
 * of the shared lists and the main view.
 */
using System.Windows;
using System.Windows.Controls;
using MusicExtractor.ViewModel;

namespace MusicExtractor.Controls
{
    /// <summary>
    /// Interaktionslogik für VideoPanel.xaml
    /// </summary>
    public partial class VideoPanel : UserControl
    {
        public static Slider CompressorSlider;
        public static Button CancelCompressionButton;

        /// <summary>
        /// These static fields are overwritten by every new panel, so they always point to the
        /// elements of the most recently built panel.
        /// </summary>
        public static StackPanel ProgressViewPanel;

        public static TextBlock OutputProgressText;
        public static ProgressBar ProgressViewBar;

        public VideoPanel()
        {
            InitializeComponent();

            GetVideopanelElements();
        }

        private void GetVideopanelElements()
        {
            ProgressViewPanel = this.ProgressPanel;

            OutputProgressText = this.OutputProgress;
            ProgressViewBar = this.ProgressView;
        }

        /// <summary>
        /// The reverse of MainHandler.AddVideo, so that the next video can be added.
        /// </summary>
        private void OnRemoveVideo(object sender, RoutedEventArgs e)
        {
            // The key is the viewmodel's Name, the same file name that MainHandler.AddVideo added,
            // so an added video can be removed and added again.
            C.AddedVideos.Remove(((VideopanelViewmodel)DataContext).Name);
            C.AddedVideoViews.Remove(this);
            C.ActivVideoPanel = null;
            MainView.VideoPanelCont.Children.Remove(this);
            // Removing the video brings back the add controls and hides the extract button, which
            // are the reverse of the visibility changes made when the video was added.
            MainView.AddButton.Visibility = Visibility.Visible;
            MainView.AddButtonText.Visibility = Visibility.Visible;
            MainView.CompressButton.Visibility = Visibility.Hidden;
        }
    }
}

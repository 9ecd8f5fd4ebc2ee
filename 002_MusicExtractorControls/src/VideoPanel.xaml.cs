using System.Windows;
using System.Windows.Controls;

namespace MusicExtractor.Controls
{
    /// <summary>
    /// Interaktionslogik für VideoPanel.xaml
    /// </summary>
    public partial class VideoPanel : UserControl
    {
        /// <summary>
        /// These statics are overwritten by each new VideoPanel, so they always refer to the last
        /// panel built.
        /// </summary>
        public static Slider CompressorSlider;
        public static Button CancelCompressionButton;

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
            // Exposes the progress controls so extraction code can report progress without holding
            // the panel.
            ProgressViewPanel = this.ProgressPanel;

            OutputProgressText = this.OutputProgress;
            ProgressViewBar = this.ProgressView;
        }
    }
}

/*
 * Shows a loading popup owned by the main window, offset 270 units right and down from its
 * top-left corner.
 */
using System.Windows;

namespace MusicExtractor.Controls.Forms
{
    /// <summary>
    /// Interaction logic for LoadAnimationPopup.xaml
    /// </summary>
    public partial class LoadAnimationPopup : Window
    {
        public LoadAnimationPopup()
        {
            InitializeComponent();

            // MainWindow.Handle must already be set, or reading Owner.Left throws.
            Owner = MainWindow.Handle;

            Left = this.Owner.Left + 270;
            Top = this.Owner.Top + 270;
        }
    }
}

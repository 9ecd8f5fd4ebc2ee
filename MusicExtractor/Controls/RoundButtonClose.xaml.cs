/*
 * Code-behind for the round close button, whose constructor only loads the control's XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace MusicExtractor.Controls
{
    /// <summary>
    /// Interaktionslogik für RoundButtonClose.xaml
    /// </summary>
    public partial class RoundButtonClose
    {
        public RoundButtonClose()
        {
            InitializeComponent();
        }
    }
}

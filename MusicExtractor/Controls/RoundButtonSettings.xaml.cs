/*
 * Code-behind for the round settings button, whose constructor only loads the control's XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace MusicExtractor.Controls
{
    /// <summary>
    /// Interaktionslogik für RoundButtonSettings.xaml
    /// </summary>
    public partial class RoundButtonSettings
    {   
        public RoundButtonSettings()
        {
            InitializeComponent();
        }
    }
}

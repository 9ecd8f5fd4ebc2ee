/*
 * Code-behind for the round help button; the constructor only loads the XAML, and none of the
 * imported settings, handler or language types are used here.
 */
using System.Windows;
using System.Windows.Controls;
using AbSettings;
using MusicExtractor.Handler;
using MusicExtractor.Utils;
using Language = MusicExtractor.Utils.Language;

namespace MusicExtractor.Controls
{
    /// <summary>
    /// Interaktionslogik für RoundButtonHelp.xaml
    /// </summary>
    public partial class RoundButtonHelp
    {   
        public RoundButtonHelp()
        {
            InitializeComponent();
        }
    }
}

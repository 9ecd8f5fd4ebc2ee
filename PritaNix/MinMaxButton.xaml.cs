/*
 * A window button whose Modus picks which of its two XAML parts is visible.
 */
using System.Windows;
using System.Windows.Controls;

namespace PritaNix{
    public partial class MinMaxButton : UserControl{
        /// <summary>
        /// Maximize shows one square; Minimize shows two overlapping squares, the restore look.
        /// </summary>
        public enum ModusTyps {Maximize, Minimize}

        /// <summary>
        /// This first value leaves the view untouched until Modus is set.
        /// </summary>
        private ModusTyps m_modus = ModusTyps.Maximize;

        public MinMaxButton(){
            InitializeComponent();
        }

        public ModusTyps Modus{
            get { return m_modus; }
            // Write Modus, not m_modus: only this setter updates both parts, leaving exactly one
            // visible.
            set {
                m_modus = value;
                m_maximize.Visibility = value == ModusTyps.Maximize ? Visibility.Visible : Visibility.Collapsed;
                m_minimize.Visibility = value == ModusTyps.Minimize ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}

/*
 * Provides a borderless title bar for a ShadowedWindow and places the user's content in an inner
 * grid. Once MainWindow is assigned, its setter wires the window: the resize hook, the drag
 * element, no system chrome, title opacity that follows activation, and a copy of the title text.
 * The min/max button's mode is kept in line with the window's state by check(). check() runs at
 * assignment, on each activation and during drags, and the button handler also sets the mode
 * itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace PritaNix{
    [Localizability(LocalizationCategory.Ignore), ContentProperty("Children")]
    public partial class DefaultWindowStyle : UserControl{

        ShadowedWindow m_mainWindow;
        
        /// <summary>
        /// ContentProperty("Children") sends XAML content written inside this control to m_grid's
        /// collection. Content serialization makes the designer write the items rather than replace
        /// the collection.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public UIElementCollection Children {
            get { return m_grid.Children; }
        }

        /// <summary>
        /// The getter returns true for both Visible and Hidden, but the setter only ever writes
        /// Visible or Collapsed. The same holds for the two properties below.
        /// </summary>
        public bool HasCloseBox{
            get { return m_closeBox.Visibility != Visibility.Collapsed; }
            set {
                if (value) {
                    m_closeBox.Visibility = Visibility.Visible;
                }
                else {
                    m_closeBox.Visibility = Visibility.Collapsed;
                }
            }
        }
        
        public bool HasMinimizeBox{
            get { return m_minBox.Visibility != Visibility.Collapsed; }
            set {
                if (value) {
                    m_minBox.Visibility = Visibility.Visible;
                }
                else {
                    m_minBox.Visibility = Visibility.Collapsed;
                }
            }
        }

        public bool HasMinimizeMaximizeBox{
            get { return m_minMaxBox.Visibility != Visibility.Collapsed; }
            set {
                if (value) {
                    m_minMaxBox.Visibility = Visibility.Visible;
                }
                else {
                    m_minMaxBox.Visibility = Visibility.Collapsed;
                }
            }
        }

        public ShadowedWindow MainWindow{
            get{
                return m_mainWindow;
            }
            set {
                // The wiring below runs only once. A second assignment throws, even if it passes
                // the same window, and assigning null fails at the InitiResizer call.
                if (m_mainWindow != null)
                    throw new Exception();

                m_mainWindow = value;
                m_mainWindow.InitiResizer();
                m_mainWindow.WindowMoveElement = m_move;
                m_mainWindow.WindowStyle = WindowStyle.None;
                m_mainWindow.Deactivated += delegate { m_titleColor.Opacity = 0.8; };
                m_mainWindow.Activated += delegate { m_titleColor.Opacity = 1; };
                // The title is copied only here, so later changes to the window's Title are not
                // shown.
                m_title.Text = m_mainWindow.Title;
                m_mainWindow.Activated += delegate { check(); };
                check();
            }
        }

        public DefaultWindowStyle(){
            InitializeComponent();
        }

        /// <summary>
        /// A maximized window gets the Minimize mode, which restores the window when clicked. Any
        /// other state, including Minimized, gets the Maximize mode.
        /// </summary>
        private void check() {
            if (m_mainWindow.WindowState == WindowState.Maximized)
                m_minMaxBox.Modus = MinMaxButton.ModusTyps.Minimize;
            else
                m_minMaxBox.Modus = MinMaxButton.ModusTyps.Maximize;
        }

        /// <summary>
        /// This handler and the two below use m_mainWindow directly, so MainWindow must be assigned
        /// before the buttons are clicked.
        /// </summary>
        private void MinimizeButton_MouseDown(object sender, MouseButtonEventArgs e){
            m_mainWindow.WindowState = WindowState.Minimized;
        }

        private void CloseButton_MouseDown(object sender, MouseButtonEventArgs e){
            m_mainWindow.Close();
        }

        private void m_minMaxBox_MouseDown(object sender, MouseButtonEventArgs e) {
            // The branch follows the button's mode, not WindowState. The mode is also set here so
            // it flips at once rather than waiting for the next check().
            if (m_minMaxBox.Modus == MinMaxButton.ModusTyps.Maximize) {
                m_mainWindow.WindowState = WindowState.Maximized;
                m_minMaxBox.Modus = MinMaxButton.ModusTyps.Minimize;
            }
            else {
                m_mainWindow.WindowState = WindowState.Normal;
                m_minMaxBox.Modus = MinMaxButton.ModusTyps.Maximize;
            }
        }

        private void m_move_MouseMove(object sender, MouseEventArgs e) {

            // While the left button is held over the move element, each mouse move re-syncs the
            // button mode, so any WindowState change during a drag is picked up.
            if (e.LeftButton == MouseButtonState.Pressed) {
                check();
            }
        }
    }
}

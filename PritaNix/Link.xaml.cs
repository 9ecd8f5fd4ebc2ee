/*
 * Shows text as a hyperlink: the text switches to MouseOverBrush while the pointer is over it, and
 * a mouse-up raises Click.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace PritaNix{
    public partial class Link : UserControl {

        public Link(){
            // Set before InitializeComponent as a default; callers can replace it later.
            MouseOverBrush = new SolidColorBrush(Color.FromRgb(27, 119, 204));
            InitializeComponent();
            m_text.Foreground = Foreground;
        }
        
        public event MouseButtonEventHandler Click;

        public static DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(Link), new PropertyMetadata(TextCallback));
        
        /// <summary>
        /// Pushes each new Text value into m_text. Text is shown only through this callback.
        /// </summary>
        private static void TextCallback(DependencyObject d, DependencyPropertyChangedEventArgs e){
            (d as Link).m_text.Text = (string)e.NewValue;
        }

        [System.ComponentModel.Category("Common"), System.ComponentModel.Browsable(true)]
        public string Text {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Brush MouseOverBrush { get; set; }

        private void m_text_MouseEnter(object sender, MouseEventArgs e){
            m_text.Foreground = MouseOverBrush;
        }

        private void m_text_MouseLeave(object sender, MouseEventArgs e){
            m_text.Foreground = Foreground;
        }

        private void m_text_MouseUp(object sender, MouseButtonEventArgs e){
            // Click is not raised while the control is Hidden, or when no handler is attached.
            if (Click != null && this.Visibility != Visibility.Hidden)
                Click(this, e);
        }
    }
}

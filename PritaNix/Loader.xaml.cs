/*
 * Shows a loading icon that fades in and plays the "mystoryboard" resource while loading, then
 * stops it and fades out. The m_isLoading flag makes Start and Stop do nothing when the state
 * already matches. Storyboard_Completed restarts the resource storyboard while loading continues.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace PritaNix
{
    public partial class Loader : UserControl {
        private Storyboard m_out;
        private Storyboard m_in;
        private bool m_isLoading = false;

        public Loader() {
            InitializeComponent();
            // Registering "image" in this control's name scope lets the named-target fade
            // animations resolve when begun with this control.
            this.RegisterName("image", image);

            m_in = new Storyboard();
            m_in.Children.Add(DrawingHelper.OpacityInAnimation("image", TimeSpan.FromSeconds(0.3)));

            m_out = new Storyboard();
            m_out.Children.Add(DrawingHelper.OpacityOutAnimation("image", TimeSpan.FromSeconds(0.3)));
        }

        public ImageSource IconSource {
            get { return image.Source; }
            set { image.Source = value; }
        }

        public bool IsLoading {
            get { return m_isLoading; }
        }

        public void Start() {
            if (!IsLoading) {
                m_isLoading = true;
                ((Storyboard)this.FindResource("mystoryboard")).Begin(this, true);
                m_in.Begin(this);
            }
        }

        public void Stop() {
            if (IsLoading) {
                m_isLoading = false;
                ((Storyboard)this.FindResource("mystoryboard")).Remove(this);
                m_out.Begin(this);
            }
        }

        /// <summary>
        /// When a run completes and loading is still on, the storyboard starts again, so it repeats
        /// until Stop clears the flag.
        /// </summary>
        private void Storyboard_Completed(object sender, EventArgs e) {
            if (IsLoading) {
                ((Storyboard)this.FindResource("mystoryboard")).Begin(this, true);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e){
            
        }

    }
}

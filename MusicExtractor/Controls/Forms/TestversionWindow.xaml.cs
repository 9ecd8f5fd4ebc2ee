/*
 * Runs the trial window. The constructor copies the named XAML elements into public fields and
 * then computes the remaining trial days from the first-install date. When the trial has run out,
 * closing the window also shuts down the application. The upgrade button opens the purchase link
 * from the application settings and closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AbSettings;


namespace MusicExtractor.Controls.Forms
{
    /// <summary>
    /// Interaction logic for TestversionWindow.xaml
    /// </summary>
    public partial class TestversionWindow : Window
    {
        public TestversionWindow Handle { get; set; }
        private readonly string BuyLink_After_Trial = @"http://shop.example/index?add=1081";
        private readonly string BuyLink_During_Trial = @"http://shop2.example/index?add=1082";

        public TextBlock ActualResttime;
        public TextBlock ActualVersionHint;
        public Button UpgradeBtn;
        public TextBlock NoUpgradeLnk;
        internal bool IsExpired;

        public TestversionWindow()
        {
            InitializeComponent();
            Header.MouseLeftButtonDown += new MouseButtonEventHandler(this.OnMoveWindow);
            Handle = this;

            // These fields must be assigned before SetResttime, which writes through them.
            this.ActualResttime = this.Resttime;
            this.ActualVersionHint = this.TestVersionHint;
            this.UpgradeBtn = this.Upgrade;
            this.NoUpgradeLnk = this.NoUpgrade;
            SetResttime();
        }

        #region Move window
        private void OnMoveWindow(object sender, MouseButtonEventArgs e)
        {

            try
            {
                if (Handle.WindowState != WindowState.Normal || !Handle.IsActive)
                    return;
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    Handle.DragMove();
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("DragMoveFail" + ex);
            }
        }
        #endregion

        #region Methods

        private void OnChangeCursor(object sender, MouseEventArgs e)
        {
            if (sender != null)
            {
                this.Cursor = Cursors.Hand;
            }
        }

        private void OnChangeBackCursor(object sender, MouseEventArgs e)
        {
            if (sender != null)
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        private void OnCloseWindow(object sender, MouseButtonEventArgs e)
        {
            Handle.Close();
            // Closing an expired trial ends the whole application, not just this window.
            if (IsExpired)
            {
                Application.Current.Shutdown();
            }
        }

        private void SetResttime()
        {
            DateTime dtEnd = DateTime.Now;
            DateTime dtFirstInstall = AbSettings.G.FirstInstallDateTime;
            TimeSpan span = dtEnd.Subtract(dtFirstInstall);

            // With 30 days as the trial length, 12 whole days since install shows "18", and
            // exactly 30 shows "0" while staying unexpired. A negative span matches neither
            // branch, leaving the text and IsExpired unchanged. TimeSpan.Days truncates, so 30.9
            // days still counts as 30.
            if (span.Days > 30)
            {
                ActualResttime.Text = " 0";
                ActualVersionHint.Text = Utils.Language.Instance.VersionExpiredHint;
                IsExpired = true;
            }
            if (span.Days >= 0 && span.Days <= 30)
            {
                // InvariantCulture keeps the digits the same whatever the user's locale.
                ActualResttime.Text = (30 - span.Days).ToString(System.Globalization.CultureInfo.InvariantCulture);
                IsExpired = false;
            }
        }
        #endregion
    

        private void OnFullUpgrade(object sender, RoutedEventArgs e)
        {
            // The link comes from Properties.Settings, not from the fields declared above, and is
            // handed to PritaNix.Helper.CreateProcess.
            string buylink = Properties.Settings.Default.BuyLink_After_Trial;
            PritaNix.Helper.CreateProcess(buylink);
            Handle.Close();
        }

        private void ChangeCursor(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void ChangeCursorBack(object sender, MouseEventArgs e)
        {
            if (this.Cursor == Cursors.Hand)
                this.Cursor = Cursors.Arrow;
        }
    }
}

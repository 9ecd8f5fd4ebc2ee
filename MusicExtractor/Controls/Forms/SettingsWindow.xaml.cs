/*
 * Runs the settings window. The constructor shows the version, fills the language list from
 * AbSettings and selects the current language. It also binds to the "static_C" resource and shows
 * the default output directory. Handlers write changes straight back: language choice goes to
 * AbSettings.G.Language, and a chosen output folder is persisted and copied into C. The handlers
 * also open the log folder, launch the language editor and keep the three format checkboxes
 * mutually exclusive. Close and drag act on the static Handle, the last constructed instance.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Diagnostics;
using AbSettings;
using System.IO;
using AbFlexTrans;
using PritaNix;
using MusicExtractor.Utils;
using System.Windows.Controls;

namespace MusicExtractor.Controls.Forms
{
    /// <summary>
    /// Interaction logic for SettingsWindow.xaml
    /// </summary>
    public partial class SettingsWindow : Window
    {
        public static SettingsWindow Handle = null;

        public SettingsWindow()
        {
            InitializeComponent();
            //Version
            VersionNr.Text = $"{AbSettings.G.S.Year} {AbSettings.G.S.AppVersion}";
            //Language
            languageList.Items.Clear();
            foreach (LanguageInfo li in AbSettings.G.GetLanguages())
            {
                this.languageList.Items.Add(li);
            }
            this.languageList.SelectedItem = AbSettings.G.Language;
            this.DataContext = FindResource("static_C");

            Handle = this;

            //Traits settings view start position on main window
            this.Owner = MainWindow.Handle;

            Header.MouseLeftButtonDown += new MouseButtonEventHandler(OnMoveWindow);

            // Reading C.ProgramDefaultDirectory can throw. The text box then shows a hint and the
            // error is logged, and the window still opens.
            try
            {
                DefaultDirInput.Text = C.ProgramDefaultDirectory;
            }
            catch(Exception e)
            {
                DefaultDirInput.Text = Utils.Language.Instance.DefaultDirHint;
                AbSettings.G.log($"output folder was not found! {e}");
            }
        }


        #region Close settings window
        private void OnCloseWindow(object sender, MouseButtonEventArgs e)
        {
            Handle.Close();
        }
        #endregion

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

        #region Check for updates button
        private void Update_Click(object sender, MouseButtonEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.Wait;
            // The wait cursor stays only until CheckForUpdates returns, then is reset to the
            // arrow.
            App.CheckForUpdates(false);
            Cursor = System.Windows.Input.Cursors.Arrow;
        }
        #endregion

        #region View logs file button
        private void Logs_Click(object sender, MouseButtonEventArgs e)
        {
            // Builds the per-user folder Obrotia\<AppName> under ApplicationData. It is created
            // when missing, so Process.Start has an existing folder to open.
            string outputPath = $"{Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData)}\\Obrotia\\{AbSettings.G.S.AppName}\\";
            if (!Directory.Exists(outputPath))
            {
                Directory.CreateDirectory(outputPath);
            }
            Process.Start(outputPath);
        }
        #endregion

        #region Select language 
        private void languageList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.Wait;
            // The title is read from C.L only after the new language is assigned.
            AbSettings.G.Language = (LanguageInfo)languageList.SelectedItem;
            this.Title = C.L.SettingsView_Title;
            Cursor = System.Windows.Input.Cursors.Arrow;
        }
        #endregion

        #region Language editor button
        private void Click_Language_Missing(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Cursor = System.Windows.Input.Cursors.Wait;
                string editor = Path.Combine(AbSettings.G.GetAppDirectory(), "AbFlexTransEditor.exe");
                // Without a default.lang in the local language folder, the editor gets just
                // "default". Otherwise it gets that file, the app name and showinstructions=true,
                // with the path and name quoted so spaces survive. Any start failure is only
                // logged.
                if (!File.Exists(AbSettings.G.GetLocalAppDataLangPath() + "default.lang"))
                    Process.Start(editor, "default");
                else
                    Process.Start(editor, "filepath=\"" + AbSettings.G.GetLocalAppDataLangPath() + "default.lang\" appName=\""
                    + AbSettings.G.S.AppName + "\" showinstructions=true");
            }
            catch(Exception ex)
            {
                AbSettings.G.log($"Abflextranseditor does not start! {ex}");
            }
            // Sits after the catch, so the cursor is reset whether the editor started or not.
            Cursor = System.Windows.Input.Cursors.Arrow;
        }
        #endregion

        private void ChangeCursor(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void ChangeCursorBack(object sender, MouseEventArgs e)
        {
            if (this.Cursor == Cursors.Hand)
                this.Cursor = Cursors.Arrow;
        }

        private void SetOutputFolder(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            System.Windows.Forms.DialogResult result = fbd.ShowDialog();
            // Cancelling the dialog changes nothing.
            if(result == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // The entry is persisted first, so if SetEntry throws, neither C nor the text
                    // box is updated.
                    G.Sk.SetEntry("ProgramDefaultDirectory", fbd.SelectedPath);
                    C.ProgramDefaultDirectory = fbd.SelectedPath;
                    DefaultDirInput.Text = fbd.SelectedPath;
                }
                catch(Exception ex)
                {
                    AbSettings.G.log($"could not set manually output folder! {ex}");
                    MessageBoxResult mbr = MessageBox.Show(Utils.Language.Instance.RebootApplication, "Error!");
                    // Both results shut the application down, so any failure here ends the program
                    // after the message.
                    if (mbr == MessageBoxResult.OK)
                        Application.Current.Shutdown();
                    else
                        Application.Current.Shutdown();
                    // Shutdown does not stop this method, so the return keeps the success message
                    // from showing.
                    return;
                }
                MessageBox.Show(Utils.Language.Instance.RootFolderChanged, Utils.Language.Instance.RootFolderChangedHint);
            }
        }

        private void OnSelectOutputFormat_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox selectedCheckbox = sender as CheckBox;

            // Checking one box unchecks the other two. Unchecking raises Unchecked rather than
            // Checked, so this handler does not re-enter itself. A null sender leaves every box as
            // it was.
            System.Collections.Generic.List<CheckBox> formatCheckboxes = new System.Collections.Generic.List<CheckBox>() { Mp3Box, VorbisOggBox, AACBox };

            try
            {
                if (selectedCheckbox != null)
                {
                    foreach (CheckBox checkbox in formatCheckboxes)
                    {
                        if (checkbox != null && !checkbox.Equals(selectedCheckbox))
                        {
                            checkbox.IsChecked = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                G.log($"Error when handling selection of format checkboxes! {ex}");
            }
        }
    }
}

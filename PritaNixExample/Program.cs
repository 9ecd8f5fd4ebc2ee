/*
 * Builds an example window in code: a ShadowedWindow holds a Grid with a DefaultWindowStyle, whose
 * body docks the side menu left and a FormSwitcher beside it. Each menu item shows its page,
 * starting the loader on its own page and stopping it otherwise.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PritaNix;

namespace PritaNixExample
{
    /// <summary>
    /// A frameless window with the PritaNix title bar, a side menu that switches pages, a loader
    /// that spins while its page is shown, and a list of links.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WPF windows and controls must be created on a single-threaded apartment thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            var app = new Application();
            var window = new ShadowedWindow { Title = "PritaNix example", Width = 640, Height = 400, Content = new Grid() };
            var style = new DefaultWindowStyle();
            ((Grid)window.Content).Children.Add(style);
            style.MainWindow = window;

            var loader = new Loader { Width = 48, Height = 48 };
            // The loader's icon is a 20 by 4 steel blue bar.
            loader.IconSource = new DrawingImage(new GeometryDrawing(Brushes.SteelBlue, null, Geometry.Parse("M0,0 H20 V4 H0 Z")));
            var links = new UIList();
            foreach (string name in new[] { "First link", "Second link", "Third link" })
            {
                var link = new Link { Text = name };
                // Each foreach pass has its own name, so every link shows its own text.
                link.Click += delegate { MessageBox.Show(name); };
                links.Items.Add(link);
            }

            var pages = new FormSwitcher();
            var menu = new PritaNix.SideMenu.Menu { Width = 150 };
            foreach (UIElement page in new UIElement[] { loader, links })
            {
                var item = new PritaNix.SideMenu.Item { Text = page.GetType().Name, MouseOverBackground = Brushes.LightSteelBlue, SelectedBackground = Brushes.SteelBlue };
                item.Click += delegate {
                    pages.ShowForm(page);
                    if (page == loader) loader.Start(); else loader.Stop();
                };
                menu.Children.Add(item);
            }

            var body = new DockPanel();
            DockPanel.SetDock(menu, Dock.Left);
            body.Children.Add(menu);
            // Added last, pages fills the space the menu leaves, as a DockPanel fills with its
            // last child by default.
            body.Children.Add(pages);
            style.Children.Add(body);
            menu.SetSelectedItem(0);

            // Shows the window and blocks until the application shuts down.
            app.Run(window);
        }
    }
}

/*
 * Code-behind of a minimize button whose look comes from its XAML.
 */
using System.Windows.Controls;

namespace PritaNix{
    public partial class MinimizeButton : UserControl{
        public MinimizeButton(){
            InitializeComponent();
        }
    }
}

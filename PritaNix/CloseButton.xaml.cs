/*
 * Code-behind of a close button whose look comes from its XAML.
 */
using System.Windows.Controls;

namespace PritaNix{
    public partial class CloseButton : UserControl{
        public CloseButton(){
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a WPF user control that loads its XAML layout and declares a key-down handler
 * for a list view.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace NorbeRex.Lun25Mod2.UI.View
{
    public partial class OutsView : UserControl
    {
        public OutsView()
        {
            InitializeComponent();
        }

        private void ListView_KeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}

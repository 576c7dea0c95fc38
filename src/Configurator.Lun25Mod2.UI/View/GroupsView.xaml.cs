/*
 * Code-behind for a WPF user control that builds its layout from XAML, exposes a settable boolean
 * flag, and declares a key-down handler for lstGroups.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NorbeRex.Lun25Mod2.UI.View
{
    public partial class GroupsView : UserControl
    {
        public GroupsView()
        {
            InitializeComponent();
        }

        public bool NeedChangeSelectedGroups { get; set; }

        private void lstGroups_KeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}

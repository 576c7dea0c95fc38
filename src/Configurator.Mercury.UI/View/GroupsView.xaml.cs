/*
 * Code-behind for the groups view: it loads its XAML and exposes a settable
 * NeedChangeSelectedGroups flag, and its list key-down handler does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Security.Cryptography;

namespace NorbeRex.Mercury.UI.View
{
    /// <summary>
    /// Interaction logic for GroupsView.xaml
    /// </summary>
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

/*
 * Code-behind whose key handler converts a key press in the group list into a number and passes it
 * to the selected group's view model to set its type.
 */
using System.Windows.Controls;
using NorbeRex.Lun11M.ViewModel;
using System.Windows;
using NorbeRex.Lun11.ViewModel;
using System.Windows.Input;
using NorbeRex.Lun11.Extensions;

namespace NorbeRex.Lun11M.View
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
            var g = lstGroups.SelectedItem as GroupViewModel;
            // The press is ignored when no group is selected or when the key event started outside
            // a list item.
            if ((g != null) && (e.OriginalSource is ListViewItem))
                g.SetGroupTypeByKeypress(e.Key.ToNumber());
        }
    }
}

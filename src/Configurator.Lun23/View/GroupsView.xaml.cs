/*
 * Code-behind for a group list view. A PasswordBox that loses focus is cleared unless its password
 * has exactly four characters. A key pressed on a list row passes through Ext.ToNumber to the
 * selected group's view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lib = NorbeRex.Lun23.ViewModel;
using Ext = NorbeRex.Lun23.Extensions.Lun23Extensions;

namespace NorbeRex.Lun23.View
{
    /// <summary>
    /// Логика взаимодействия для GroupsView.xaml
    /// </summary>
    public partial class GroupsView : UserControl
    {
        #region Constructor

        public GroupsView()
        {
            InitializeComponent();
        }

        #endregion

        #region Property

        public bool NeedChangeSelectedGroups { get; set; }

        #endregion

        #region Private Method

        private void EventLostFocusCode(object sender, RoutedEventArgs e)
        {
            PasswordBox pb = sender as PasswordBox;
            if (pb != null)
            {
                // Both shorter and longer entries are wiped, so only a four-character code stays
                // after focus leaves.
                if (pb.Password.Length != 4)
                    pb.Clear();
            }
        }

        #endregion

        private void lstGroups_KeyDown(object sender, KeyEventArgs e)
        {
            var vm = lstGroups.SelectedItem as Lib.GroupViewModel;
            if (vm != null)
            {
                // Keys raised from other elements, such as controls inside a row, are ignored.
                var item = e.OriginalSource as ListViewItem;
                if (item != null)
                    vm.SetGroupTypeByKeypress(Ext.ToNumber(e.Key));
            }
        }
    }
}

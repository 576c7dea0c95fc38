/*
 * Code-behind for an output list view. A key pressed on a row of lstOuts sets the type of the
 * selected OutViewModel.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Ext = NorbeRex.Lun23.Extensions.Lun23Extensions;
using Lib = NorbeRex.Lun23.ViewModel;

namespace NorbeRex.Lun23.View
{
    /// <summary>
    /// Логика взаимодействия для OutsView.xaml
    /// </summary>
    public partial class OutsView : UserControl
    {
        #region Constructor

        public OutsView()
        {
            InitializeComponent();
        }
        private void ListView_KeyDown(object sender, KeyEventArgs e)
        {
            var vm = lstOuts.SelectedItem as Lib.OutViewModel;
            if (vm != null)
            {
                // Keys from elements other than a ListViewItem, such as controls inside a row, are
                // ignored.
                var item = e.OriginalSource as ListViewItem;
                if (item != null)
                    vm.SetOutTypeByKeypress(Ext.ToNumber(e.Key));
            }
        }
        #endregion
    }
}

/*
 * Code-behind for a zone list view that lets a key press set the selected zone's type.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Ext = NorbeRex.Lun23.Extensions.Lun23Extensions;
using Lib = NorbeRex.Lun23.ViewModel;

namespace NorbeRex.Lun23.View
{
    /// <summary>
    /// Логика взаимодействия для LindsView.xaml
    /// </summary>
    public partial class LindsView : UserControl
    {
        #region Constructor

        public LindsView()
        {
            InitializeComponent();
        }
        #endregion
        
        private void lstZones_KeyDown(object sender, KeyEventArgs e)
        {
            // If nothing is selected, or the selection is not a ZoneViewModel, the key is ignored.
            var vm = lstZones.SelectedItem as Lib.ZoneViewModel;
            if (vm != null)
            {
                // Only keys raised directly by a row count.
                var item = e.OriginalSource as ListViewItem;
                if (item != null)
                    vm.SetZoneTypeByKeypress(Ext.ToNumber(e.Key));
            }
        }
    }
}

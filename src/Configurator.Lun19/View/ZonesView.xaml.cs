/*
 * Lets a key press on the zones list set the selected zone's type, with the key turned into a
 * number by ToNumber before it reaches the view model.
 */
using System.Windows.Controls;
using System.Windows.Input;
using NorbeRex.Lun11.Extensions;

namespace NorbeRex.Lun19.View
{
    /// <summary>
    /// Lógica de interacción para ZonesView.xaml
    /// </summary>
    public partial class ZonesView
    {
        public ZonesView()
        {
            InitializeComponent();
        }

        private void lstZones_KeyDown(object sender, KeyEventArgs e)
        {
            NorbeRex.Lun19.ViewModel.ZoneViewModel zsm = lstZones.SelectedItem as NorbeRex.Lun19.ViewModel.ZoneViewModel;
            // Only rows, not nested controls, trigger the change, and only when a ZoneViewModel is
            // selected.
            if (zsm != null && e.OriginalSource is ListViewItem)
                zsm.SetZoneTypeByKeypress(e.Key.ToNumber());
        }
    }
}

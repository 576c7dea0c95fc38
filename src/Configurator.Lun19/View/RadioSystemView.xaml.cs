/*
 * Lets a key press on the zones list set the selected zone's type through its view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NorbeRex.Lun11.Extensions;

namespace NorbeRex.Lun19.View
{
    /// <summary>
    /// Lógica de interacción para RadioSystemView.xaml
    /// </summary>
    public partial class RadioSystemView
    {
        public RadioSystemView()
        {
            InitializeComponent();
        }

        private void lstZones_KeyDown(object sender, KeyEventArgs e)
        {
            ViewModel.ZoneViewModel zsm = lstZones.SelectedItem as ViewModel.ZoneViewModel;
            // Ignores keys raised by controls other than a list row, and keys pressed when nothing
            // is selected.
            if (zsm != null && e.OriginalSource is ListViewItem)
                zsm.SetZoneTypeByKeypress(e.Key.ToNumber());
        }
    }
}

/*
 * Code-behind for a WPF user control listing wireless zone groups, where a key pressed on a row
 * sets the selected group's zone type.
 */
using System.Windows.Controls;
using System.Windows.Input;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11M.ViewModel;

namespace NorbeRex.Lun11M.View
{
    /// <summary>
    /// Logica di interazione per WirelesZonesView.xaml
    /// </summary>
    public partial class WirelesZonesView : UserControl
    {
        public WirelesZonesView()
        {
            InitializeComponent();
        }

        private void lstZones_KeyDown(object sender, KeyEventArgs e)
        {
            // Acts only when the key comes from a list row itself, not from a control inside it.
            if (lstZones.SelectedItem is Lun11MWirelesZoneGroupViewModel zone && 
                e.OriginalSource is ListViewItem)
            {
                var num = e.Key.ToNumber();
                zone.SetZoneTypeByKeypress(num);
            }
        }
    }
}

/*
 * Code-behind for a WPF user control listing zones, where a key pressed on a row sets the selected
 * zone's zone type.
 */
using System.Windows.Controls;
using System.Windows.Input;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.ViewModel;

namespace NorbeRex.Lun11M.View
{
    /// <summary>
    /// Logica di interazione per ZonesView.xaml
    /// </summary>
    public partial class ZonesView : UserControl
    {
        public ZonesView()
        {
            InitializeComponent();
            
        }

        private void lstZones_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys typed in a control inside a row are ignored; only presses on the row itself,
            // with a zone selected, count.
            if (lstZones.SelectedItem is ZoneViewModel zone && 
                e.OriginalSource is ListViewItem)
            {
                // The key is converted to a number and passed on as is.
                var num = e.Key.ToNumber();
                zone.SetZoneTypeByKeypress(num);
            }
        }
    }
}

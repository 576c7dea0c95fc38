/*
 * Code-behind whose key handler converts a key press in the zone list into a number and passes it
 * to the selected zone's view model to set its type.
 */
using System.Windows.Controls;
using NorbeRex.Lun11M.ViewModel;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.ViewModel;
using System.Windows.Input;

namespace NorbeRex.Lun11M.View
{
    public partial class LindsView : UserControl
    {
        public LindsView()
        {
            InitializeComponent();
        }

        private void lstZones_KeyDown(object sender, KeyEventArgs e)
        {
            var z = lstZones.SelectedItem as Lun11MZoneViewModel;
            // Nothing happens when no zone is selected or when the key event did not come from a
            // list item.
            if ((z != null) && (e.OriginalSource is ListViewItem))
                z.SetZoneTypeByKeypress(e.Key.ToNumber());
        }
    }
}

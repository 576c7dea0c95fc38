/*
 * Code-behind for the keyboard editor that lets a typed key set the selected zone's type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.ViewModel;

namespace NorbeRex.Lun11M.View
{
    public partial class KeyboardsView : UserControl
    {
        public KeyboardsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Acts only with a zone selected and a key raised by the list item itself, so keys typed
        /// in controls nested inside the item are ignored.
        /// </summary>
        private void LstZonesKeyDown(object sender, KeyEventArgs e)
        {
            var z = lstZones.SelectedItem as ZoneViewModel;
            if ((z != null) && (e.OriginalSource is ListViewItem))
                z.SetZoneTypeByKeypress(e.Key.ToNumber());
        }
    }
}

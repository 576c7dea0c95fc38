/*
 * Code-behind for a WPF user control that builds its layout from XAML and declares a key-down
 * handler for lstZones.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NorbeRex.Lun25Mod2.UI.View
{
    public partial class ZonesView : UserControl
    {
        public ZonesView()
        {
            InitializeComponent();
        }

        private void lstZones_KeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}

/*
 * Code-behind for a WPF user control; its constructor loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace NorbeRex.Lun25Mod2.UI.View
{
    public partial class WirelessSystemView : UserControl
    {
        public WirelessSystemView()
        {
            InitializeComponent();
        }
    }
}

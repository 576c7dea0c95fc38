using System.Windows.Controls;

namespace NorbeRex.Lun29C.UI.View
{
    /// <summary>
    /// LUN-29C Lan/WiFi channel: password, DHCP, addresses, DNS, CMS addresses, attempts, operator presets
    /// </summary>
    public partial class WifiView : UserControl
    {
        public WifiView()
        {
            InitializeComponent();
        }
    }
}

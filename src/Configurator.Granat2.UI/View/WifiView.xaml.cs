using System.Windows.Controls;

namespace NorbeRex.Granat2.UI.View
{
    /// <summary>
    /// Wi-Fi of GT Panel: access point, password, DHCP or fixed addresses, connection attempts
    /// </summary>
    public partial class WifiView : UserControl
    {
        public WifiView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace NorbeRex.Mercury.UI.View
{
    /// <summary>
    /// Interaction logic for WirelessSystemView.xaml
    /// </summary>
    public partial class WirelessSystemView : UserControl
    {
        public WirelessSystemView()
        {
            InitializeComponent();
        }
    }
}

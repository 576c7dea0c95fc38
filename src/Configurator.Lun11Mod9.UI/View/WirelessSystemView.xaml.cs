using System.Windows.Controls;

namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Логика взаимодействия для WirelessSystemView.xaml
    /// </summary>
    public partial class WirelessSystemView : UserControl
    {
        public WirelessSystemView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Логика взаимодействия для WirelessOutputsView.xaml
    /// </summary>
    public partial class WirelessOutputsView : UserControl
    {
        public WirelessOutputsView()
        {
            InitializeComponent();
        }
    }
}

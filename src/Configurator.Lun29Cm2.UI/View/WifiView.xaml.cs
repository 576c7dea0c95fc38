using System.Windows.Controls;

namespace NorbeRex.Lun29Cm2.UI.View
{
    /// <summary>
    /// Interaction logic for WifiView.xaml
    /// </summary>
    public partial class WifiView : UserControl
    {
        public WifiView()
        {
            InitializeComponent();
        }
    }
}

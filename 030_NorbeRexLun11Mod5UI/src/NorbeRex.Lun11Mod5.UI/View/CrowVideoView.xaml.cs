using System.Windows.Controls;
using Configurator.Lun11m5;

namespace NorbeRex.Lun11Mod5.UI.View
{
    /// <summary>
    /// Interaction logic for CrowVideoView.xaml
    /// </summary>
    public partial class CrowVideoView : UserControl
    {
        public CrowVideoView()
        {
            InitializeComponent();
        }
    }
}

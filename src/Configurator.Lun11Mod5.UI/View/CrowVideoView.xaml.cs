using System.Windows.Controls;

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

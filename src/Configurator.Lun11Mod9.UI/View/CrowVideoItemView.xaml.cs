using System.Windows.Controls;

namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Interaction logic for CrowVideoItemView.xaml
    /// </summary>
    public partial class CrowVideoItemView : UserControl
    {
        public CrowVideoItemView()
        {
            InitializeComponent();
        }
    }
}

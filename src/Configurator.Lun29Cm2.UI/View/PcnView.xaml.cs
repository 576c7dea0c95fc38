using System.Windows.Controls;

namespace NorbeRex.Lun29Cm2.UI.View
{
    /// <summary>
    /// Interaction logic for PcnView.xaml
    /// </summary>
    public partial class PcnView : UserControl
    {
        public PcnView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace NorbeRex.Mercury.UI.View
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

using System.Windows.Controls;

namespace NorbeRex.Lun29Cm2.UI.View
{
    /// <summary>
    /// Interaction logic for SimView.xaml
    /// </summary>
    public partial class SimView : UserControl
    {
        public SimView()
        {
            InitializeComponent();
        }
    }
}

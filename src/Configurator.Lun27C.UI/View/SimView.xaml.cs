using System.Windows.Controls;

namespace NorbeRex.Lun27C.UI.View
{
    /// <summary>
    /// Interaction logic for SimView.xaml
    /// </summary>
    public partial class SimView
    {
        public SimView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace NorbeRex.Lun27C.UI.View
{
    /// <summary>
    /// Interaction logic for CentralView.xaml
    /// </summary>
    public partial class CentralView
    {
        public CentralView()
        {
            InitializeComponent();
        }
    }
}

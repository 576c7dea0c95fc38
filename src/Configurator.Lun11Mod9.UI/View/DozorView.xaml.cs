using System.Windows.Controls;

namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Interaction logic for DozorView.xaml
    /// </summary>
    public partial class DozorView : UserControl
    {
        public DozorView()
        {
            this.InitializeComponent();
        }
    }
}

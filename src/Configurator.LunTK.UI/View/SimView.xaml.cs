using System.Windows.Controls;

namespace NorbeRex.LunTK.UI.View
{
    /// <summary>
    /// Interaction logic for SimView.xaml
    /// </summary>
    public partial class SimView : UserControl
    {
        public SimView()
        {
            this.InitializeComponent();
        }
    }
}

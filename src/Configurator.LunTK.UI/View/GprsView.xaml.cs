using System.Windows.Controls;

namespace NorbeRex.LunTK.UI.View
{
    /// <summary>
    /// Interaction logic for GprsView.xaml
    /// </summary>
    public partial class GprsView : UserControl
    {
        public GprsView()
        {
            this.InitializeComponent();
        }
    }
}

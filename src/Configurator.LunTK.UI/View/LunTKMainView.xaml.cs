using System.Windows.Controls;

namespace NorbeRex.LunTK.UI.View
{
    /// <summary>
    /// Interaction logic for LunTKMainView.xaml
    /// </summary>
    public partial class LunTKMainView : UserControl
    {
        public LunTKMainView()
        {
            this.InitializeComponent();
        }
    }
}

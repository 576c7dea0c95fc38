using System.Windows.Controls;

namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Interaction logic for AdditionalView.xaml
    /// </summary>
    public partial class AdditionalView:UserControl
    {
        public AdditionalView()
        {
            this.InitializeComponent();
        }
    }
}

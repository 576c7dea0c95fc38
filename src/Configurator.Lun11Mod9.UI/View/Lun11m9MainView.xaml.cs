using System.Windows.Controls;

namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Interaction logic for Lun11m9MainView.xaml
    /// </summary>
    public partial class Lun11m9MainView : UserControl
    {
        public Lun11m9MainView()
        {
            this.InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Логика взаимодействия для WirelesSirensView.xaml
    /// </summary>
    public partial class WirelesSirensView : UserControl
    {
        public WirelesSirensView()
        {
            InitializeComponent();
        }
    }
}

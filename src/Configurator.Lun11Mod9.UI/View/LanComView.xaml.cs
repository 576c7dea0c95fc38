using System.Windows.Controls;

namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Логика взаимодействия для LanComView.xaml
    /// </summary>
    public partial class LanComView : UserControl
    {
        public LanComView()
        {
            InitializeComponent();
        }
    }
}

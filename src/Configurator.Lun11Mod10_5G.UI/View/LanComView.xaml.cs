using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod10_5G.UI.View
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

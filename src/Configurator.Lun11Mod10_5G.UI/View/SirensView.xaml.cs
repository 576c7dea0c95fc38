using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod10_5G.UI.View
{
    /// <summary>
    /// Логика взаимодействия для SirensView.xaml
    /// </summary>
    public partial class SirensView : UserControl
    {
        public SirensView()
        {
            InitializeComponent();
        }
    }
}

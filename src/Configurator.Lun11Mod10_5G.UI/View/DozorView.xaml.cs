using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod10_5G.UI.View
{
    /// <summary>
    /// Логика взаимодействия для DozorView.xaml
    /// </summary>
    public partial class DozorView : UserControl
    {
        public DozorView()
        {
            InitializeComponent();
        }
    }
}

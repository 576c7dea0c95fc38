using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod10_5G.UI.View
{
    /// <summary>
    /// Логика взаимодействия для FireView.xaml
    /// </summary>
    public partial class FireView : UserControl
    {
        public FireView()
        {
            InitializeComponent();
        }
    }
}

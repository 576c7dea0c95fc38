using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod10_5G.UI.View
{
    /// <summary>
    /// Логика взаимодействия для OutsView.xaml
    /// </summary>
    public partial class OutsView : UserControl
    {
        public OutsView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod10_5G.UI.View
{
    /// <summary>
    /// Логика взаимодействия для GprsView.xaml
    /// </summary>
    public partial class GprsView : UserControl
    {
        public GprsView()
        {
            InitializeComponent();
        }
    }
}

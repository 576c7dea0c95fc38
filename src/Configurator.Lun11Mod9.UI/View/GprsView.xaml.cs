using System.Windows.Controls;

namespace NorbeRex.Lun11Mod9.UI.View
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

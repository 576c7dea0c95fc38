using System.Windows.Controls;

namespace NorbeRex.Lun23.View
{
    /// <summary>
    /// Логика взаимодействия для SimView.xaml
    /// </summary>
    public partial class SimView : UserControl
    {
        public SimView()
        {
            InitializeComponent();
        }
    }
}

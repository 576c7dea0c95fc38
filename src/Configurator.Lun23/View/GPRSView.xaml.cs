using System.Windows.Controls;

namespace NorbeRex.Lun23.View
{
    /// <summary>
    /// Логика взаимодействия для GPRSView.xaml
    /// </summary>
    public partial class GPRSView : UserControl
    {
        public GPRSView()
        {
            InitializeComponent();
        }
    }
}

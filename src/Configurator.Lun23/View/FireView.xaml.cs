using System.Windows.Controls;

namespace NorbeRex.Lun23.View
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

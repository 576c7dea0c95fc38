using System.Windows.Controls;

namespace NorbeRex.Lun23.View
{
    /// <summary>
    /// Логика взаимодействия для AdditionalView.xaml
    /// </summary>
    public partial class AdditionalView : UserControl
    {
        public AdditionalView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Логика взаимодействия для SmsView.xaml
    /// </summary>
    public partial class SmsView : UserControl
    {
        public SmsView()
        {
            InitializeComponent();
        }
    }
}

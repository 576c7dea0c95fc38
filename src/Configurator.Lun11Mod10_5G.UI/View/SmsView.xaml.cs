using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod10_5G.UI.View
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

using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod10_5G.UI.View
{
    /// <summary>
    /// Логика взаимодействия для LindsView.xaml
    /// </summary>
    public partial class LindsView : UserControl
    {
        public LindsView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod10_5G.UI.View
{
    /// <summary>
    /// Логика взаимодействия для Mrv8View.xaml
    /// </summary>
    public partial class Mrv8View : UserControl
    {
        public Mrv8View()
        {
            InitializeComponent();
        }
    }
}

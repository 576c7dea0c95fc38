using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod3.UI.View
{
    /// <summary>
    /// Логика взаимодействия для SirensView.xaml
    /// </summary>
    public partial class SirensView 
    {

        public SirensView()
        {
            InitializeComponent();
        }

    }
}

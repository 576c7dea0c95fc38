/*
 * Code-behind for a WPF user control; the constructor calls InitializeComponent, which builds the
 * control tree declared in the matching XAML.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Логика взаимодействия для ZonesView.xaml
    /// </summary>
    public partial class ZonesView : UserControl
    {
        public ZonesView()
        {
            InitializeComponent();
        }

        private void lstZones_KeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}

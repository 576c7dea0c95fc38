/*
 * Code-behind for a user control whose constructor only loads the component defined in its markup.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Логика взаимодействия для WirelesZonesView.xaml
    /// </summary>
    public partial class WirelesZonesView : UserControl
    {
        public WirelesZonesView()
        {
            InitializeComponent();
        }

        private void lstZones_KeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}

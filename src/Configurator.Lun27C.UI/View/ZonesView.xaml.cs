/*
 * Code-behind that loads the ZonesView XAML layout when it is constructed.
 */
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;

namespace NorbeRex.Lun27C.UI.View
{
    /// <summary>
    /// Interaction logic for ZonesView.xaml
    /// </summary>
    public partial class ZonesView
    {

        public ZonesView()
        {
            // Builds the XAML element tree; named controls exist only after this call.
            InitializeComponent();
        }

        private void lstZones_KeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}

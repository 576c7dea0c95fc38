/*
 * Code-behind that loads the OutsView XAML layout when it is constructed.
 */
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;

namespace NorbeRex.Lun27C.UI.View
{
    /// <summary>
    /// Interaction logic for OutsView.xaml
    /// </summary>
    public partial class OutsView
    {
        public OutsView()
        {
            // Builds the XAML element tree; named controls exist only after this call.
            InitializeComponent();
        }

        private void ListView_KeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}

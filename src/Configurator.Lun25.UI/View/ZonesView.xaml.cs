/*
 * Code-behind for a WPF user control that loads its markup-defined layout in the constructor and
 * carries a key-down handler for a list.
 */
namespace NorbeRex.Lun25.UI.View
{
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>Interaction logic for ZonesView.xaml</summary>
    public partial class ZonesView : UserControl
    {
        #region Public Constructors

        public ZonesView() { this.InitializeComponent(); }

        #endregion

        #region Methods
        private void lstZones_KeyDown(object sender, KeyEventArgs e)
        {

        }

        #endregion
    }
}

/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its markup
 * file.
 */
namespace NorbeRex.Lun25.UI.View
{
    using System.Windows.Controls;

    /// <summary>Interaction logic for Wirelesssystemview.xaml</summary>
    public partial class WirelessSystemView : UserControl
    {
        #region Public Constructors

        public WirelessSystemView()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}

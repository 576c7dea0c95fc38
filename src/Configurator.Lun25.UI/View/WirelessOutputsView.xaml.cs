/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its
 * markup.
 */
namespace NorbeRex.Lun25.UI.View
{
    using System.Windows.Controls;

    /// <summary>Interaction logic for WirelessOutputsView.xaml</summary>
    public partial class WirelessOutputsView : UserControl
    {
        #region Public Constructors

        public WirelessOutputsView() { this.InitializeComponent(); }

        #endregion
    }
}

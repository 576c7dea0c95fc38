/*
 * Code-behind for a WPF user control whose constructor only loads its markup-defined layout.
 */
namespace NorbeRex.Lun25.UI.View
{
    using System.Windows.Controls;

    /// <summary>Interaction logic for WifiView.xaml</summary>
    public partial class WifiView : UserControl
    {
        #region Public Constructors

        public WifiView() { this.InitializeComponent(); }

        #endregion
    }
}

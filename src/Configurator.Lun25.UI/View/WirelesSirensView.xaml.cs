/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its
 * markup.
 */
namespace NorbeRex.Lun25.UI.View
{
    using System.Windows.Controls;

    /// <summary>Interaction logic for WirelesSirensView.xaml</summary>
    public partial class WirelesSirensView : UserControl
    {
        #region Public Constructors

        public WirelesSirensView() { this.InitializeComponent(); }

        #endregion
    }
}

/*
 * Code-behind for a WPF user control whose constructor only loads its markup-defined layout.
 */
namespace NorbeRex.Lun25.UI.View
{
    using System.Windows.Controls;

    /// <summary>Interaction logic for GPRSView.xaml</summary>
    public partial class GPRSView : UserControl
    {
        #region Public Constructors

        public GPRSView() { this.InitializeComponent(); }

        #endregion
    }
}

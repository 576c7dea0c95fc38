/*
 * Code-behind for a WPF user control whose constructor only loads its markup-defined layout.
 */
namespace NorbeRex.Lun25.UI.View
{
    using System.Windows.Controls;

    /// <summary>Interaction logic for FireView.xaml</summary>
    public partial class FireView : UserControl
    {
        #region Public Constructors

        public FireView() { this.InitializeComponent(); }

        #endregion
    }
}

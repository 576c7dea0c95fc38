/*
 * Code-behind for a WPF user control whose constructor only loads its markup-defined layout.
 */
namespace NorbeRex.Lun25.UI.View
{
    using System.Windows.Controls;

    /// <summary>Interaction logic for SimView.xaml</summary>
    public partial class SimView : UserControl
    {
        #region Public Constructors

        public SimView() { this.InitializeComponent(); }

        #endregion
    }
}

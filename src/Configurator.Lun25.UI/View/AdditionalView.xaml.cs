/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its
 * markup.
 */
namespace NorbeRex.Lun25.UI.View
{
    using System.Windows.Controls;

    /// <summary>Interaction logic for AdditionalView.xaml</summary>
    public partial class AdditionalView : UserControl
    {
        #region Public Constructors

        public AdditionalView() { this.InitializeComponent(); }

        #endregion
    }
}

/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its
 * markup.
 */
namespace NorbeRex.Lun25.UI.View
{
    using System.Windows.Controls;

    /// <summary>Interaction logic for FTPSettingsView.xaml</summary>
    public partial class FTPSettingsView : UserControl
    {
        #region Public Constructors

        public FTPSettingsView() { this.InitializeComponent(); }

        #endregion
    }
}

/*
 * Code-behind for a WPF user control whose constructor only loads its markup-defined layout.
 */
namespace NorbeRex.Lun25.UI.View
{
    using System.Windows.Controls;

    /// <summary>Interaction logic for SmsView.xaml</summary>
    public partial class SmsView : UserControl
    {
        #region Public Constructors

        public SmsView() { this.InitializeComponent(); }

        #endregion
    }
}

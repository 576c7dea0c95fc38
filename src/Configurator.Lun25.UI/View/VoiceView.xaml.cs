/*
 * Code-behind for a WPF user control whose constructor only loads its markup-defined layout.
 */
namespace NorbeRex.Lun25.UI.View
{
    using System.Windows.Controls;

    /// <summary>Interaction logic for VoiceView.xaml</summary>
    public partial class VoiceView : UserControl
    {
        #region Public Constructors

        public VoiceView() { this.InitializeComponent(); }

        #endregion
    }
}

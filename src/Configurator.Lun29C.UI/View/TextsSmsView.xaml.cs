using System.Windows.Controls;

namespace NorbeRex.Lun29C.UI.View
{
    /// <summary>
    /// LUN-29C SMS texts: the text of each event
    /// </summary>
    public partial class TextsSmsView : UserControl
    {
        public TextsSmsView()
        {
            InitializeComponent();
        }
    }
}

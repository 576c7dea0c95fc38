using System.Windows.Controls;

namespace NorbeRex.Lun29C.UI.View
{
    /// <summary>
    /// LUN-29C outputs: type, PGM, groups, timeouts and text of each output; panel PGM outputs
    /// </summary>
    public partial class OutsView : UserControl
    {
        public OutsView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace NorbeRex.Lun29C.UI.View
{
    /// <summary>
    /// LUN-29C control panel: panel type, phone-line (9C) mode, texts of groups and zones, alarm buttons, installer code
    /// </summary>
    public partial class CentralView : UserControl
    {
        public CentralView()
        {
            InitializeComponent();
        }
    }
}

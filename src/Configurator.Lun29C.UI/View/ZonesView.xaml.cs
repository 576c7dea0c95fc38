using System.Windows.Controls;

namespace NorbeRex.Lun29C.UI.View
{
    /// <summary>
    /// LUN-29C own zones: type, line, silent alarm and SMS text of each zone; fire zones of the phone-line fire mode
    /// </summary>
    public partial class ZonesView : UserControl
    {
        public ZonesView()
        {
            InitializeComponent();
        }
    }
}

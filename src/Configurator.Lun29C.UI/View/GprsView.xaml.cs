using System.Windows.Controls;

namespace NorbeRex.Lun29C.UI.View
{
    /// <summary>
    /// LUN-29C GPRS channel of a SIM card: protocol, CMS addresses, APN, attempts, update APN, operator presets
    /// </summary>
    public partial class GprsView : UserControl
    {
        public GprsView()
        {
            InitializeComponent();
        }
    }
}

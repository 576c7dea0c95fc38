using System.Windows.Controls;

namespace NorbeRex.Lun29C.UI.View
{
    /// <summary>
    /// LUN-29C CMS: channel priorities, work mode, SIA DC-09, test periods, alternative testing, IMEI
    /// </summary>
    public partial class PcnView : UserControl
    {
        public PcnView()
        {
            InitializeComponent();
        }
    }
}

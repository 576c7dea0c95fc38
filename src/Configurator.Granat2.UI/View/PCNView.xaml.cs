using System.Windows.Controls;

namespace NorbeRex.Granat2.UI.View
{
    /// <summary>
    /// CMS (PCN) of GT Panel: type, panel number, test period, SIA key, security company, IMEI and the CMS sockets
    /// </summary>
    public partial class PCNView : UserControl
    {
        public PCNView()
        {
            InitializeComponent();
        }
    }
}

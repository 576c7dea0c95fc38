using System.Windows.Controls;

namespace NorbeRex.Granat2.UI.View
{
    /// <summary>
    /// Radio system of GT Panel: link loss timeout, jamming code, energy modes of radio outputs and sensors
    /// </summary>
    public partial class WirelessSystemView : UserControl
    {
        public WirelessSystemView()
        {
            InitializeComponent();
        }
    }
}

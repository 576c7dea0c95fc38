using System.Windows.Controls;

namespace NorbeRex.Granat2.UI.View
{
    /// <summary>
    /// SIM card of GT Panel: use of the card, roaming and its access point
    /// </summary>
    public partial class SimView : UserControl
    {
        public SimView()
        {
            InitializeComponent();
        }
    }
}

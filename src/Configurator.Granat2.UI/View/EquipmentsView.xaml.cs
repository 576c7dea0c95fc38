using System.Windows.Controls;

namespace NorbeRex.Granat2.UI.View
{
    /// <summary>
    /// Radio devices of GT Panel: the device list and the settings of the selected device (zone, Lun Air sensor, key fob buttons, output, output schedule)
    /// </summary>
    public partial class EquipmentsView : UserControl
    {
        public EquipmentsView()
        {
            InitializeComponent();
        }
    }
}

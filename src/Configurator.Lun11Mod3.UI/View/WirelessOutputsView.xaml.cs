/*
 * WPF code-behind; construction only initializes the components declared in XAML.
 */
namespace NorbeRex.Lun11Mod3.UI.View
{
    public partial class WirelessOutputsView
    {
        public WirelessOutputsView()
        {
            InitializeComponent();
        }
    }
}

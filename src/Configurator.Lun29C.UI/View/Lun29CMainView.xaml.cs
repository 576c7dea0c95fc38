using System.Windows.Controls;

namespace NorbeRex.Lun29C.UI.View
{
    /// <summary>
    /// Main view of LUN-29C: the device's category tree and the selected category's page (the sources hold no page view of it)
    /// </summary>
    public partial class Lun29CMainView : UserControl
    {
        public Lun29CMainView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace NorbeRex.Lun29C.UI.View
{
    /// <summary>
    /// LUN-29C SMS/calls: recipients, their calls and the SMS events of the selected one
    /// </summary>
    public partial class SmssView : UserControl
    {
        public SmssView()
        {
            InitializeComponent();
        }
    }
}

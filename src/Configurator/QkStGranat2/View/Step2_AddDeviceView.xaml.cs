/*
 * Code-behind of the wizard's add-device step; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Configurator.QkStGranat2.View
{
    public partial class Step2_AddDeviceView : UserControl
    {
        public Step2_AddDeviceView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind of the wizard's write-settings step; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Configurator.QkStGranat2.View
{
    public partial class Step5_WriteSettingsView : UserControl
    {
        public Step5_WriteSettingsView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind of the wizard's finish step; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Configurator.QkStGranat2.View
{
    public partial class Step6_FinishView : UserControl
    {
        public Step6_FinishView()
        {
            InitializeComponent();
        }
    }
}

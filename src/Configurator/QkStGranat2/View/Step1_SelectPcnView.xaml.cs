/*
 * Code-behind of the quick-start wizard's PCN selection step; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Configurator.QkStGranat2.View
{
    public partial class Step1_SelectPcnView : UserControl
    {
        public Step1_SelectPcnView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind of the wizard's copy-ID step; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Configurator.QkStGranat2.View
{
    public partial class Step4_CopyIdView : UserControl
    {
        public Step4_CopyIdView()
        {
            InitializeComponent();
        }
    }
}

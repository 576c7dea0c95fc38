/*
 * Code-behind of the wizard's Wi-Fi step; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Configurator.QkStGranat2.View
{
    public partial class Step3_WiFiView : UserControl
    {
        public Step3_WiFiView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Mercury.UI.View
{
    /// <summary>
    /// Interaction logic for ZonesView.xaml
    /// </summary>
    public partial class ZonesView : UserControl
    {
        public ZonesView()
        {
            InitializeComponent();
        }
    }
}

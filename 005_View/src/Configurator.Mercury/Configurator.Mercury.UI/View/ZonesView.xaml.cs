using System.Windows;
using System.Windows.Controls;
using NorbeRex.Mercury.UI.ViewModel;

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

using System.Windows.Controls;
using System.Windows;

namespace NorbeRex.Lun27C.UI.View
{
    /// <summary>
    /// Interaction logic for WifiView.xaml
    /// </summary>
    public partial class WifiView
    {
        public WifiView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;
using NorbeRex.Mercury.UI.ViewModel;

namespace NorbeRex.Mercury.UI.View
{
    /// <summary>
    /// Interaction logic for SimView.xaml
    /// </summary>
    public partial class SimView : UserControl
    {
        public SimView()
        {
            InitializeComponent();
        }
    }
}

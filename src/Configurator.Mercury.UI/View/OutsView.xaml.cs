using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Mercury.UI.View
{
    /// <summary>
    /// Interaction logic for OutsView.xaml
    /// </summary>
    public partial class OutsView : UserControl
    {
        public OutsView()
        {
            InitializeComponent();
        }
    }
}

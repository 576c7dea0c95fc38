using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Mercury.UI.View
{
    /// <summary>
    /// Interaction logic for AdditionalView.xaml
    /// </summary>
    public partial class AdditionalView : UserControl
    {
        public AdditionalView()
        {
            InitializeComponent();
        }
    }
}

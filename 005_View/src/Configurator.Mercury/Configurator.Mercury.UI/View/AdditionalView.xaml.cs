using System.Windows;
using System.Windows.Controls;
using NorbeRex.Mercury.UI.ViewModel;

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

using System.Windows.Controls;

namespace NorbeRex.Lun27C.UI.View
{
    /// <summary>
    /// Interaction logic for AdditionalView.xaml
    /// </summary>
    public partial class AdditionalView
    {
        public AdditionalView()
        {
            InitializeComponent();
        }
    }
}

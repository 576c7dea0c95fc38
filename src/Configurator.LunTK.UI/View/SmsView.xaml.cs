using System.Windows.Controls;

namespace NorbeRex.LunTK.UI.View
{
    /// <summary>
    /// Interaction logic for SmsView.xaml
    /// </summary>
    public partial class SmsView : UserControl
    {
        public SmsView()
        {
            this.InitializeComponent();
        }
    }
}

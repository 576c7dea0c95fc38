using System.Windows.Controls;

namespace NorbeRex.LunTK.UI.View
{
    /// <summary>
    /// Interaction logic for FtpSettingsView.xaml
    /// </summary>
    public partial class FtpSettingsView : UserControl
    {
        public FtpSettingsView()
        {
            this.InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Interaction logic for FtpSettingsView.xaml
    /// </summary>
    public partial class FtpSettingsView : UserControl
    {
        public FtpSettingsView()
        {
            InitializeComponent();
        }

    }
}

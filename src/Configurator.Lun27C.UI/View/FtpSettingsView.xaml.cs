using System.Windows.Controls;

namespace NorbeRex.Lun27C.UI.View
{
    /// <summary>
    /// Interaction logic for FtpSettingsView.xaml
    /// </summary>
    public partial class FtpSettingsView
    {
        public FtpSettingsView()
        {
            InitializeComponent();
        }
    }
}

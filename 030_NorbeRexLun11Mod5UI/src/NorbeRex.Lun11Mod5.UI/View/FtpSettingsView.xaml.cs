using System.Windows;
using System.Windows.Controls;
using Configurator.Lun11m5;

namespace NorbeRex.Lun11Mod5.UI.View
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

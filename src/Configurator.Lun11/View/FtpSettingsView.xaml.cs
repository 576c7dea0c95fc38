using System.Windows.Controls;

namespace NorbeRex.Lun11.View
{
    /// <summary>
    /// Удалённое обновление LUN-11: сервер и порт
    /// </summary>
    public partial class FtpSettingsView : UserControl
    {
        public FtpSettingsView()
        {
            InitializeComponent();
        }
    }
}

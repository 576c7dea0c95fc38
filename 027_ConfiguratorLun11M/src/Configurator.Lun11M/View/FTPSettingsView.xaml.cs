using NorbeRex.Lun11M.ViewModel;
using System.Windows.Controls;
using NorbeRex.Lun11.Helper;
using NorbeRex.Lun11.EventsReg;

namespace NorbeRex.Lun11M.View
{
    public partial class FTPSettingsView : UserControl
    {
        public FTPSettingsView()
        {
            InitializeComponent();
        }
    }
}

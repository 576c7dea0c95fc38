using System.Windows.Controls;

namespace NorbeRex.Lun29C.UI.View
{
    /// <summary>
    /// LUN-29C users: codes and phones of the users, arming/disarming from the CMS, quick arming
    /// </summary>
    public partial class PasswordsView : UserControl
    {
        public PasswordsView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace NorbeRex.Lun27C.UI.View
{
    /// <summary>
    /// Interaction logic for PasswordsView.xaml
    /// </summary>
    public partial class PasswordsView
    {
        public PasswordsView()
        {
            InitializeComponent();
        }
    }
}

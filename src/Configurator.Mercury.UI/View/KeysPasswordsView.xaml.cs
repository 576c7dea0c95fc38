/*
 * Code-behind for the keys and passwords view; when a password box loses focus, it is cleared
 * unless it holds exactly four characters.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Mercury.UI.View
{
    /// <summary>
    /// Interaction logic for KeysPasswordsView.xaml
    /// </summary>
    public partial class KeysPasswordsView : UserControl
    {
        public KeysPasswordsView()
        {
            InitializeComponent();
        }

        private void EventLostFocusCode(object sender, System.Windows.RoutedEventArgs e)
        {
            var passBoxControl = sender as PasswordBox;
            if (passBoxControl == null)
            {
                return;
            }

            var len = passBoxControl.Password.Length;
            // A partial code, such as three digits, is wiped rather than kept.
            if (len != 4)
            {
                passBoxControl.Clear();
            }
        }
    }
}

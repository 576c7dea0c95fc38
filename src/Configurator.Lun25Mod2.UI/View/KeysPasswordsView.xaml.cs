/*
 * Code-behind for a WPF user control that loads its XAML layout and, when a password box loses
 * focus, keeps the entry only if it is exactly four characters long.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun25Mod2.UI.View
{
    public partial class KeysPasswordsView : UserControl
    {
        public KeysPasswordsView()
        {
            InitializeComponent();
        }

        private void EventLostFocusCode(object sender, RoutedEventArgs e)
        {
            // Senders that are not a PasswordBox are skipped by this check.
            var pwdBox = sender as PasswordBox;
            if (pwdBox != null)
            {
                string s = pwdBox.Password;
                // An empty entry or one of three or five characters is cleared alike.
                if (s.Length != 4)
                    pwdBox.Clear();
            }
        }

    }
}

/*
 * Code-behind for the keys and passwords editor that clears any code box whose entry is not
 * exactly four characters long.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod10_5G.UI.View
{
    /// <summary>
    /// Логика взаимодействия для KeysPasswordsView.xaml
    /// </summary>
    public partial class KeysPasswordsView : UserControl
    {
        public KeysPasswordsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on focus loss; entries of three or five characters are wiped, and senders that are
        /// not PasswordBox are ignored.
        /// </summary>
        private void EventLostFocusCode(object sender, RoutedEventArgs e)
        {
            PasswordBox pb = sender as PasswordBox;
            if (pb != null)
            {
                string password = pb.Password;
                if (password.Length != 4)
                {
                    pb.Clear();
                }
            }
        }
    }
}

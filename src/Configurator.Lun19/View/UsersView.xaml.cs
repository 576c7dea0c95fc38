/*
 * Clears a password box when it loses focus holding anything other than exactly four characters.
 */
using System.Windows;
using System.Windows.Controls;
using NorbeRex.Lun19.ViewModel;

namespace NorbeRex.Lun19.View
{
    /// <summary>
    /// Interaction logic for UsersView.xaml
    /// </summary>
    public partial class UsersView
    {
        public UsersView()
        {
            InitializeComponent();
        }

        private void EventLostFocusCode(object sender, RoutedEventArgs e)
        {
            PasswordBox pbox = (PasswordBox)sender;

            if (pbox != null)
            {
                string password = pbox.Password;

                // For example, 123 or 12345 is cleared and 1234 is kept.
                if (password.Length != 4)
                    pbox.Clear();
            }
        }
    }
}

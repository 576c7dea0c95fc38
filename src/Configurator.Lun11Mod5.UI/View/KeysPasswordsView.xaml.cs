/*
 * Code-behind for a user control; when a password box loses focus, any entry that is not exactly
 * four characters long is cleared.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod5.UI.View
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

		private void EventLostFocusCode(object sender, RoutedEventArgs e)
		{
			var passwordBox = (PasswordBox)sender;
			if (passwordBox != null)
			{
				var vData = passwordBox.Password;
				// For example, "123" or "12345" is wiped, while "1234" stays.
				if (vData.Length != 4)
					passwordBox.Clear();
			}
		}
	}
}

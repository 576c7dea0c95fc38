/*
 * Code-behind for a WPF user control that loads its markup and clears a password box on losing
 * focus unless it holds a four-character code.
 */
using System.Windows;
using System.Windows.Controls;


namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Interaction logic for KeysPasswordsView.xaml
    /// </summary>
    public partial class KeysPasswordsView : UserControl
    {
        #region Конструкторы

        public KeysPasswordsView()
        {
            this.InitializeComponent();
        }

        private void EventLostFocusCode(object sender, RoutedEventArgs e)
        {
            // Nothing happens if the event comes from a control that is not a PasswordBox.
            var pb = sender as PasswordBox;

            if (pb != null)
            {
                var s = pb.Password;
                // A three- or five-character entry is wiped and an exact four-character code is
                // kept; an empty box is also cleared.
                if (s.Length != 4) pb.Clear();
            }
        }
        #endregion
    }
}

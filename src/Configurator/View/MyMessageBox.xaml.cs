/*
 * Message window whose caption, text, font size, colour and buttons are set once in the
 * constructor. OK closes it with a true dialog result.
 */
using System.Windows;
using System.Windows.Media;

namespace Configurator.View
{
    public partial class MyMessageBox : Window
    {
        /// <param name="iconKind">0 - information, 1 - warning (red text), 2 - wait (no buttons)</param>
        /// <param name="fontSize">0 - default size</param>
        public MyMessageBox(string text, string caption, MessageBoxButton button, int iconKind, double fontSize = 0d)
        {
            InitializeComponent();
            Title = caption;
            TextMessage.Text = text;
            if (fontSize > 0)
                TextMessage.FontSize = fontSize;
            if (iconKind == 1)
                TextMessage.Foreground = Brushes.Red;
            // Cancel shows only for OKCancel and YesNoCancel, so other button kinds keep only OK.
            // A wait box (kind 2) hides OK as well and so has no buttons.
            ButtonCancel.Visibility = button == MessageBoxButton.OKCancel || button == MessageBoxButton.YesNoCancel
                ? Visibility.Visible
                : Visibility.Collapsed;
            if (iconKind == 2)
                ButtonOk.Visibility = Visibility.Collapsed;
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}

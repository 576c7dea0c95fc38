/*
 * Message window that shows the header, body text and caption given to its constructor. OnOk
 * closes it with a true dialog result.
 */
using System.Windows;

namespace Configurator.View
{
    public partial class ScrollMessageBox : Window
    {
        public ScrollMessageBox(string header, string text, string caption)
        {
            InitializeComponent();
            TextHeader.Text = header;
            TextMessage.Text = text;
            Title = caption;
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}

/*
 * Modal warning box that shows the caller's text under a localized title; OK closes it.
 */
using System.Windows;

namespace Configurator.View
{
    public partial class WarningMsgBox : Window
    {
        public WarningMsgBox(string text)
        {
            InitializeComponent();
            // The title comes from the language resources, not from the caller.
            Title = Languages.Language.Warning;
            TextMessage.Text = text;
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}

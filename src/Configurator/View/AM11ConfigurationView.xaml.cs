/*
 * Modal window that takes its owner through SetOwner. Its OnOk handler sets DialogResult to true,
 * which closes the window when it was opened with ShowDialog.
 */
using System.Windows;
using Configurator.Helpers;

namespace Configurator.View
{
    public partial class AM11ConfigurationView : Window, IModalWindow
    {
        public AM11ConfigurationView()
        {
            InitializeComponent();
        }

        public void SetOwner(Window owner)
        {
            Owner = owner;
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}

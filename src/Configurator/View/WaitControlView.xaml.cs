/*
 * Code-behind for a modal wait window; callers set its owner through IModalWindow.
 */
using System.Windows;
using Configurator.Helpers;

namespace Configurator.View
{
    public partial class WaitControlView : Window, IModalWindow
    {
        public WaitControlView()
        {
            InitializeComponent();
        }

        public void SetOwner(Window owner)
        {
            Owner = owner;
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            // Setting true here ends ShowDialog and reports OK to whoever opened the window.
            DialogResult = true;
        }
    }
}

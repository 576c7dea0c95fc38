using System.Windows;
using Configurator.Helpers;

namespace Configurator.View
{
    public partial class QuickStartGranat2View : Window, IModalWindow
    {
        public QuickStartGranat2View()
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

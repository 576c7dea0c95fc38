/*
 * Wizard window that closes when its view model asks. RequestCloseOk closes it without a dialog
 * result, and RequestCloseFinish closes it with a true one.
 */
using System.Windows;
using Configurator.Helpers;
using Configurator.ViewModel;

namespace Configurator.View
{
    public partial class QuickStartGranat2View : Window, IModalWindow
    {
        public QuickStartGranat2View()
        {
            InitializeComponent();
            // the wizard asks to close itself: Cancel (confirmed) and Finish
            DataContextChanged += (s, e) =>
            {
                // Only a QuickStartGranat2ViewModel gets the close handlers, so any other
                // DataContext type leaves the window open.
                if (!(e.NewValue is QuickStartGranat2ViewModel vm))
                    return;
                vm.RequestCloseOk += Close;
                vm.RequestCloseFinish += () => OnOk(this, null);
            };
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

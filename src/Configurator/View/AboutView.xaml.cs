/*
 * Shows the program name and the executing assembly's version. Each Ctrl+Shift+B press toggles a
 * flag and reports the new state through EventKeyPress, and OK closes the window with a true
 * dialog result.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Configurator.Helpers;
using NorbeRex.SharedResources;

namespace Configurator.View
{
    public partial class AboutView : Window, IModalWindow
    {
        /// <summary>
        /// Starts false, so the first press reports true. The state lasts only as long as this
        /// window instance.
        /// </summary>
        private bool _binEnable;

        /// <summary>
        /// Ctrl+Shift+B switches the saving of configurations to .bin on and off.
        /// </summary>
        public event EventHandler<GenericEventArgs<bool>> EventKeyPress;

        public AboutView()
        {
            InitializeComponent();
            TextVersion.Text = Languages.Language.Configurator + "\n" + Languages.Language.Version + ": " +
                               Assembly.GetExecutingAssembly().GetName().Version;
        }

        public void SetOwner(Window owner)
        {
            Owner = owner;
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The modifiers must be exactly Control plus Shift, so holding Alt as well does not
            // toggle the flag.
            if (e.Key == Key.B && Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Shift))
            {
                _binEnable = !_binEnable;
                EventKeyPress?.Invoke(this, new GenericEventArgs<bool>(_binEnable));
            }
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}

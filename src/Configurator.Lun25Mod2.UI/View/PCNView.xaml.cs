/*
 * Code-behind for a WPF user control that builds its layout from XAML and keeps a running count of
 * validation errors reported by its bindings.
 */
using System.Windows.Controls;

namespace NorbeRex.Lun25Mod2.UI.View
{
    public partial class PCNView : UserControl
    {
        private int _errors = 0;

        public PCNView()
        {
            InitializeComponent();
        }

        private void Validation_Error(object sender, ValidationErrorEventArgs e)
        {
            // Removed is the only other action, so the count returns to zero once every reported
            // error is cleared.
            if (e.Action == ValidationErrorEventAction.Added) _errors++;
            else _errors--;
        }
    }
}

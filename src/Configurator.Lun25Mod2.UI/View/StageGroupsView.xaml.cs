/*
 * Code-behind for a WPF user control that builds its layout from XAML and tracks how many
 * validation errors its bindings currently report.
 */
using System.Windows.Controls;

namespace NorbeRex.Lun25Mod2.UI.View
{
    public partial class StageGroupsView : UserControl
    {
        private int _errors = 0;

        public StageGroupsView()
        {
            InitializeComponent();
        }

        private void Validation_Error(object sender, ValidationErrorEventArgs e)
        {
            // Added raises the count and Removed lowers it, so zero means no error is outstanding.
            if (e.Action == ValidationErrorEventAction.Added) _errors++;
            else _errors--;
        }
    }
}

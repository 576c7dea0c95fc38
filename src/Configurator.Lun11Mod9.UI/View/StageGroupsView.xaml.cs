/*
 * Code-behind for a user control that tallies the validation errors reported to it.
 */
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Логика взаимодействия для StageGroupsView.xaml
    /// </summary>
    public partial class StageGroupsView : UserControl
    {
        int _errors = 0;
        public StageGroupsView()
        {
            InitializeComponent();
        }
        private void Validation_Error(object sender, ValidationErrorEventArgs e)
        {
            // Added raises the count and any other action, such as Removed, lowers it, so _errors
            // tracks the errors still present.
            if (e.Action == ValidationErrorEventAction.Added)
                _errors++;
            else
                _errors--;
        }
    }
}

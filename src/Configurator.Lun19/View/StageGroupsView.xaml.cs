/*
 * Keeps a running count of the validation errors reported by the view's bindings.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun19.View
{
    /// <summary>
    /// Lógica de interacción para StageGroupsView.xaml
    /// </summary>
    public partial class StageGroupsView
    {
        /// <summary>
        /// Number of validation errors currently raised: each Added event adds one, and each
        /// removal subtracts one.
        /// </summary>
        private int _errors = 0;

        public StageGroupsView()
        {
            InitializeComponent();
        }

        private void Validation_Error(object sender, ValidationErrorEventArgs e)
        {
            if (e.Action == ValidationErrorEventAction.Added)
                _errors++;
            else
                _errors--;
        }

       
    }
}

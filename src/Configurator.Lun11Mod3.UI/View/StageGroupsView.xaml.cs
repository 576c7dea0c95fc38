/*
 * WPF code-behind that loads the view's markup and tallies binding validation errors.
 */
using System;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod3.UI.View
{
    public partial class StageGroupsView
    {
        private int _errors = 0;

        public StageGroupsView()
        {
            InitializeComponent();
        }

        private void Validation_Error(object sender, ValidationErrorEventArgs e)
        {
            // Added increments and Removed decrements, so the tally tracks the errors currently
            // active.
            if (e.Action == ValidationErrorEventAction.Added)
                _errors++;
            else
                _errors--;
        }
    }
}

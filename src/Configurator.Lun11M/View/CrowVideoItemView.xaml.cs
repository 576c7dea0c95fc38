/*
 * Camera channel editor code-behind that counts the validation errors its bound controls currently
 * report.
 */
using System.Windows;
using System.Windows.Controls;
using NorbeRex.Lun11M.ViewModel;

namespace NorbeRex.Lun11M.View
{
    public partial class CrowVideoItemView : UserControl
    {
        private int _errors = 0;
        public CrowVideoItemView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Added errors raise the count and removals lower it, so zero means none pending.
        /// </summary>
        private void Validation_Error(object sender, ValidationErrorEventArgs e)
        {
            if (e.Action == ValidationErrorEventAction.Added)
                _errors += 1;
            else
                _errors -= 1;
        }

    }
}

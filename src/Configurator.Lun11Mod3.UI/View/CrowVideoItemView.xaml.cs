/*
 * Code-behind for a WPF view that loads its XAML markup and keeps a running count of the
 * validation errors raised by its bound controls.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod3.UI.View
{
    /// <summary>
    /// CrowVideoItemView.xaml
    /// </summary>
    public partial class CrowVideoItemView
    {
        private int _errors = 0;
        public CrowVideoItemView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds one for each Added error and subtracts one for each removal, so the count returns
        /// to zero once every reported error is cleared.
        /// </summary>
        private void Validation_Error(object sender, ValidationErrorEventArgs e)
        {
            if (e.Action == ValidationErrorEventAction.Added)
                _errors++;
            else
                _errors--;
        }

    }
}

/*
 * Code-behind for a WPF view that loads its XAML markup and tracks how many validation errors are
 * currently raised on its controls.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod3.UI.View
{
    /// <summary>
    /// DozorCameraView.xaml
    /// </summary>
    public partial class DozorCameraView
    {
        private int _errors = 0;

        public DozorCameraView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each Added action raises the count and each removal lowers it, so three errors followed
        /// by two removals leaves one.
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

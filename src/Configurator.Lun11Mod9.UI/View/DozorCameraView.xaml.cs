/*
 * Code-behind for a WPF user control that loads its markup and keeps a running count of validation
 * errors raised by its bound inputs.
 */
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Interaction logic for DozorCameraView.xaml
    /// </summary>
    public partial class DozorCameraView : UserControl
    {
        private int _errors = 0;

        public DozorCameraView()
        {
            InitializeComponent();
        }


        private void Validation_Error(object sender, ValidationErrorEventArgs e)
        {
            // Added raises the count and Removed lowers it, so zero means no binding currently
            // reports an error.
            if (e.Action == ValidationErrorEventAction.Added) _errors++;
            else _errors--;
        }

    }
}

/*
 * Code-behind for a camera control that loads its XAML and keeps a running count of the validation
 * errors it is notified of.
 */
using System;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod5.UI.View
{
    /// <summary>
    /// Interaction logic for DozorCameraView.xaml
    /// </summary>
    public partial class DozorCameraView : UserControl
    {
        public DozorCameraView()
        {
            InitializeComponent();
        }

		private int _errors = 0;

		private void Validation_Error(object sender, ValidationErrorEventArgs e)
		{
			// An Added action raises the count; Removed lowers it.
			if (e.Action == ValidationErrorEventAction.Added)
				_errors++;
			else
				_errors--;
		}
    }
}

/*
 * Code-behind for a video item control that keeps a running count of its validation errors.
 */
using System;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod5.UI.View
{
    public partial class CrowVideoItemView : UserControl
    {
        public CrowVideoItemView()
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

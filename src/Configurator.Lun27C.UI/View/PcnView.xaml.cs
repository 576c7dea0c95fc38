using System.Windows.Controls;

namespace NorbeRex.Lun27C.UI.View
{
    /// <summary>
    /// Interaction logic for PcnView.xaml
    /// </summary>
    public partial class PcnView
    {
		private int _errors = 0; //Count of current validation errors

        public PcnView()
        {
            InitializeComponent();
        }

		// This is a generic method, that will get 
		//called whenever a validation error occurs.
        private void Validation_Error(object sender, ValidationErrorEventArgs e)
        {
            if (e.Action == ValidationErrorEventAction.Added)
            {
                _errors++;
            }
            else
            {
                _errors--;
            }
        }

    }
}

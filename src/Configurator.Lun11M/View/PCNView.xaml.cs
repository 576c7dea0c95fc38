/*
 * Code-behind for a WPF user control that keeps a running count of the validation errors its bound
 * controls report.
 */
using System;
using System.Windows.Controls;



namespace NorbeRex.Lun11M.View
{
    /// <summary>
    /// Logica di interazione per PCNView.xaml
    /// </summary>
    public partial class PCNView :  System.Windows.Controls.UserControl
    {
        int _errors = 0;

        public PCNView()
        {
            InitializeComponent();
        }

        private void Validation_Error(object sender, System.Windows.Controls.ValidationErrorEventArgs e)
        {
            // Removed is the only other action, so the count tracks errors still present.
            if (e.Action == System.Windows.Controls.ValidationErrorEventAction.Added)
                _errors++;
            else
                _errors--;
        }
    }

    

    
}

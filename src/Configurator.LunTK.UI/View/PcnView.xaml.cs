/*
 * WPF user control code-behind that builds its XAML content and tallies validation errors as they
 * appear and clear.
 */
using System.Windows.Controls;

namespace NorbeRex.LunTK.UI.View
{
    /// <summary>
    /// Interaction logic for PcnView.xaml
    /// </summary>
    public partial class PcnView : UserControl
    {
        /// <summary>
        /// Net number of validation errors currently raised: Added actions raise it by one, and any
        /// other action lowers it by one.
        /// </summary>
        int _errors = 0;
        public PcnView()
        {
            this.InitializeComponent();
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

/*
 * Code-behind for a view that counts the validation errors reported to Validation_Error.
 */
using System.Windows.Controls;
using Ext = NorbeRex.Lun23.Extensions.Lun23Extensions;

namespace NorbeRex.Lun23.View
{
    /// <summary>
    /// Логика взаимодействия для PCNView.xaml
    /// </summary>
    public partial class PCNView : UserControl
    {
        #region Construct

        public PCNView()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Goes up for each added error and down for each removed one, so it holds how many errors
        /// are currently active.
        /// </summary>
        int _errors = 0;

        private void Validation_Error(object sender, ValidationErrorEventArgs e)
        {
            if (e.Action == ValidationErrorEventAction.Added)
                _errors++;
            else
                _errors--;
        }
    }
}

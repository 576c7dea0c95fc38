/*
 * Code-behind for a WPF user control that loads its markup and keeps a running count of the
 * validation errors delivered to its handler.
 */
namespace NorbeRex.Lun25.UI.View
{
    using System.Windows.Controls;

    /// <summary>Interaction logic for StageGroupsView.xaml</summary>
    public partial class StageGroupsView : UserControl
    {
        #region Fields

        /// <summary>
        /// Starts at zero and rises or falls by one with each validation notification.
        /// </summary>
        int _errors = 0;

        #endregion

        #region Public Constructors

        public StageGroupsView() { this.InitializeComponent(); }

        #endregion

        #region Methods

        /// <summary>
        /// Any action other than Added, which is Removed, lowers the count, so two additions and
        /// one removal leave it at 1.
        /// </summary>
        private void Validation_Error(object sender, ValidationErrorEventArgs e)
        {
            if (e.Action == ValidationErrorEventAction.Added)
                _errors++;
            else
                _errors--;
        }

        #endregion
    }
}

/*
 * WPF user control code-behind that builds its XAML content when constructed and keeps a net count
 * of validation errors.
 */
using System.Windows.Controls;

namespace NorbeRex.LunTK.UI.View
{
    /// <summary>
    /// Interaction logic for AdditionalView.xaml
    /// </summary>
    public partial class AdditionalView : UserControl
    {
        private int _errors = 0;

	    public AdditionalView()
        {
            this.InitializeComponent();
        }

	    private void Validation_Error(object sender, ValidationErrorEventArgs e)
	    {
		    // Any action other than Added counts as a removal, so the count reflects errors still
		    // present.
		    if (e.Action == ValidationErrorEventAction.Added)
			    _errors++;
		    else
			    _errors--;
	    }
    }
}

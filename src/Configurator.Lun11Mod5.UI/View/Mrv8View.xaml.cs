/*
 * Code-behind for a WPF user control, whose constructor builds the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NorbeRex.Lun11Mod5.UI.View
{
	/// <summary>
	/// Interaction logic for Mrv8View.xaml
	/// </summary>
	public partial class Mrv8View : UserControl
	{
		public Mrv8View()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The empty body leaves e.Handled unset, so key presses keep routing.
		/// </summary>
		private void ListView_KeyDown(object sender, KeyEventArgs e)
		{
		}
	}
}

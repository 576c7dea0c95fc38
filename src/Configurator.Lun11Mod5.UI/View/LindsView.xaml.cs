/*
 * Code-behind for the Lind control that loads its XAML layout and declares a key-down handler for
 * its zone list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NorbeRex.Lun11Mod5.UI.View
{
	/// <summary>
	/// Interaction logic for LindsView.xaml
	/// </summary>
	public partial class LindsView : UserControl
	{
		public LindsView()
		{
			InitializeComponent();
		}

		private void lstZones_KeyDown(object sender, KeyEventArgs e)
		{
		}
	}
}

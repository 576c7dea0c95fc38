/*
 * Code-behind for the keyboards control that loads its XAML layout and declares a key-down handler
 * for its zone list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace NorbeRex.Lun11Mod5.UI.View
{
	/// <summary>
	/// Interaction logic for KeyboardsView.xaml
	/// </summary>
	public partial class KeyboardsView : UserControl
	{
		public KeyboardsView()
		{
			InitializeComponent();
		}

		private void LstZonesKeyDown(object sender, KeyEventArgs e)
		{
		}
	}
}

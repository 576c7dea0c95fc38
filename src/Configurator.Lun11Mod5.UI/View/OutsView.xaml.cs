/*
 * Code-behind for the outputs control that loads its XAML layout and declares a key-down handler
 * for its list view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NorbeRex.Lun11Mod5.UI.View
{
	/// <summary>
	/// Interaction logic for OutsView.xaml
	/// </summary>
	public partial class OutsView : UserControl
	{
		public OutsView()
		{
			InitializeComponent();
		}

		private void ListView_KeyDown(object sender, KeyEventArgs e)
		{
		}
	}
}

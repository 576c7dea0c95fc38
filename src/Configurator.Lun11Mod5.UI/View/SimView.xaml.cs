using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod5.UI.View
{
	/// <summary>
	/// Interaction logic for SimView.xaml
	/// </summary>
	public partial class SimView : UserControl
	{
		public SimView()
		{
			InitializeComponent();
		}
	}
}

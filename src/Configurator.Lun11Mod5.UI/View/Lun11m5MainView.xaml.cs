using System.Windows.Controls;

namespace NorbeRex.Lun11Mod5.UI.View
{
	/// <summary>
	/// Interaction logic for Lun11m5MainView.xaml
	/// </summary>
	public partial class Lun11m5MainView : UserControl
	{
		public Lun11m5MainView()
		{
			InitializeComponent();
		}
	}
}

using System.Windows.Controls;

namespace NorbeRex.Lun11Mod5.UI.View
{
	/// <summary>
	/// Interaction logic for FireView.xaml
	/// </summary>
	public partial class FireView : UserControl
	{
		public FireView()
		{
			InitializeComponent();
		}
	}
}

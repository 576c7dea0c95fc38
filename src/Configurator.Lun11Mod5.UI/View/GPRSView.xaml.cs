using System.Windows.Controls;

namespace NorbeRex.Lun11Mod5.UI.View
{
	/// <summary>
	/// Interaction logic for GPRSView.xaml
	/// </summary>
	public partial class GPRSView : UserControl
	{
		public GPRSView()
		{
			InitializeComponent();
		}
	}
}

using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod5.UI.View
{
	/// <summary>
	/// Interaction logic for LanComView.xaml
	/// </summary>
	public partial class LanComView : UserControl
	{
		public LanComView()
		{
			InitializeComponent();
		}
	}
}

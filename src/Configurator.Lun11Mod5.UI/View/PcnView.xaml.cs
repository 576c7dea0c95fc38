using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod5.UI.View
{
	/// <summary>
	/// Interaction logic for PcnView.xaml
	/// </summary>
	public partial class PcnView : UserControl
	{
        public PcnView()
		{
			InitializeComponent();
		}
	}
}

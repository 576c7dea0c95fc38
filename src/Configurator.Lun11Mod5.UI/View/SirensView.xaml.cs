using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod5.UI.View
{
	/// <summary>
	/// Interaction logic for SirensView.xaml
	/// </summary>
	public partial class SirensView : UserControl
	{
        public SirensView()
        {
            InitializeComponent();
        }
	}
}

using System.Windows.Controls;

namespace NorbeRex.Lun11Mod5.UI.View
{
	/// <summary>
	/// Interaction logic for DozorView.xaml
	/// </summary>
	public partial class DozorView : UserControl
	{
        public DozorView()
        {
            InitializeComponent();
        }
	}
}

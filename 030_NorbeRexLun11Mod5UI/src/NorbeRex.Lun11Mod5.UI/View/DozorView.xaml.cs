using System.Windows.Controls;
using Configurator.Lun11m5;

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

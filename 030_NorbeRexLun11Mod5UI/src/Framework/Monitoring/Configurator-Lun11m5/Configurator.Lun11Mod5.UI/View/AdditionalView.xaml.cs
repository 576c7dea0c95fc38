using System.Windows;
using System.Windows.Controls;
using Configurator.Lun11m5;

namespace NorbeRex.Lun11Mod5.UI.View
{
	/// <summary>
	/// Interaction logic for AdditionalView.xaml
	/// </summary>
	public partial class AdditionalView : UserControl
	{
        public AdditionalView()
        {
            InitializeComponent();
        }
	}
}

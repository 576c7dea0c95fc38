using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod5.UI.View
{
	/// <summary>
	/// Interaction logic for SmsView.xaml
	/// </summary>
    public partial class SmsView : UserControl
    {
        public SmsView()
        {
            InitializeComponent();
        }
    }
}

/*
 * WPF user control code-behind that only loads its XAML markup.
 */
using System.Windows.Controls;


namespace NorbeRex.Lun11Mod9.UI.View
{
    public partial class SimView : UserControl
    {
        public SimView()
        {
            this.InitializeComponent();
        }
    }
}

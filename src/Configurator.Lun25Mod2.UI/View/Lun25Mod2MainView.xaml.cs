/*
 * Code-behind for a WPF user control; its constructor builds the XAML-defined layout.
 */
using System.Windows.Controls;

namespace NorbeRex.Lun25Mod2.UI.View
{
    public partial class Lun25Mod2MainView : UserControl
    {
        public Lun25Mod2MainView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a WPF user control whose constructor builds its XAML-defined layout.
 */
using System.Windows.Controls;

namespace NorbeRex.Lun25Mod2.UI.View
{
    public partial class TextSmsView : UserControl
    {
        public TextSmsView()
        {
            InitializeComponent();
        }
    }
}

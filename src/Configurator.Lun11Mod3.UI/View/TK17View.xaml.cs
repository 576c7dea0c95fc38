/*
 * WPF code-behind whose constructor only loads the markup defined in XAML.
 */
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod3.UI.View
{
    public partial class TK17View
    {
        public TK17View()
        {
            InitializeComponent();
        }
    }
}

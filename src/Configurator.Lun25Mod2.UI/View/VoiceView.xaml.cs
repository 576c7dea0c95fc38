/*
 * Code-behind for a WPF user control; construction only loads its XAML layout.
 */
using System.Windows.Controls;

namespace NorbeRex.Lun25Mod2.UI.View
{
    public partial class VoiceView : UserControl
    {
        public VoiceView()
        {
            InitializeComponent();
        }
    }
}

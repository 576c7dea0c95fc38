/*
 * WPF code-behind; the constructor just builds the visual tree declared in XAML.
 */
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod3.UI.View
{
    public partial class VoiceView
    {
        public VoiceView()
        {
            InitializeComponent();
        }
    }
}

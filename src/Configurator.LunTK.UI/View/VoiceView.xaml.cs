using System.Windows.Controls;

namespace NorbeRex.LunTK.UI.View
{
    /// <summary>
    /// Interaction logic for VoiceView.xaml
    /// </summary>
    public partial class VoiceView : UserControl
    {
        public VoiceView()
        {
            this.InitializeComponent();
        }
    }
}

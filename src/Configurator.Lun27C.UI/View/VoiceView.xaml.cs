using System.Windows.Controls;

namespace NorbeRex.Lun27C.UI.View
{
    /// <summary>
    /// Interaction logic for VoiceView.xaml
    /// </summary>
    public partial class VoiceView
    {
        public VoiceView()
        {
            InitializeComponent();
        }
    }
}

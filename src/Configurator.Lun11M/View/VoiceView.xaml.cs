using System.Windows.Controls;


namespace NorbeRex.Lun11M.View
{
    /// <summary>
    /// Logica di interazione per VoiceView.xaml
    /// </summary>
    public partial class VoiceView : System.Windows.Controls.UserControl
    {
        public VoiceView()
        {
            InitializeComponent();
            
        }
    }
}

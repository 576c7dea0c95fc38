using System.Windows.Controls;

namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Логика взаимодействия для VoiceView.xaml
    /// </summary>
    public partial class VoiceView : UserControl
    {
        public VoiceView()
        {
            InitializeComponent();
        }
    }
}

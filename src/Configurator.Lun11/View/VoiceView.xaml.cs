using System.Windows.Controls;

namespace NorbeRex.Lun11.View
{
    /// <summary>
    /// Голосовой канал SIM-карты LUN-11: номера ПЦН и запросов, DTMF и шаблон оператора
    /// </summary>
    public partial class VoiceView : UserControl
    {
        public VoiceView()
        {
            InitializeComponent();
        }
    }
}

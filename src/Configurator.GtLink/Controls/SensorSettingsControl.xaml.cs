using System.Windows.Controls;

namespace NorbeRex.GtLink.Controls
{
    /// <summary>
    /// Настройки выбранного радиодатчика (чувствительность, угол, доп. зона), по его типу
    /// </summary>
    public partial class SensorSettingsControl : UserControl
    {
        public SensorSettingsControl()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace NorbeRex.Lun11.View
{
    /// <summary>
    /// Радиозоны LUN-11: приёмник, число радиозон и настройки каждой радиозоны
    /// </summary>
    public partial class WirelesZonesView : UserControl
    {
        public WirelesZonesView()
        {
            InitializeComponent();
        }
    }
}

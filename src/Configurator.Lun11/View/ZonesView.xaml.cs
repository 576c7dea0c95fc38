using System.Windows.Controls;

namespace NorbeRex.Lun11.View
{
    /// <summary>
    /// Проводные зоны LUN-11: число расширителей и настройки каждой зоны
    /// </summary>
    public partial class ZonesView : UserControl
    {
        public ZonesView()
        {
            InitializeComponent();
        }
    }
}

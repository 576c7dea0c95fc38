using System.Windows.Controls;

namespace NorbeRex.Lun11.View
{
    /// <summary>
    /// CSD-канал SIM-карты LUN-11: номера ПЦН и запросов, попытки и шаблон оператора
    /// </summary>
    public partial class CSDView : UserControl
    {
        public CSDView()
        {
            InitializeComponent();
        }
    }
}

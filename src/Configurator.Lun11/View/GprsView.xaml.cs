using System.Windows.Controls;

namespace NorbeRex.Lun11.View
{
    /// <summary>
    /// GPRS-канал SIM-карты LUN-11: серверы, APN, попытки и шаблон оператора
    /// </summary>
    public partial class GprsView : UserControl
    {
        public GprsView()
        {
            InitializeComponent();
        }
    }
}

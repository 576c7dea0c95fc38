using System.Windows.Controls;

namespace NorbeRex.Lun11.View
{
    /// <summary>
    /// Канал LanCom LUN-11: адреса сети, серверы ПЦН, попытки и шаблон оператора
    /// </summary>
    public partial class LanComView : UserControl
    {
        public LanComView()
        {
            InitializeComponent();
        }
    }
}

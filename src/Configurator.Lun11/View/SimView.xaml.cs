using System.Windows.Controls;

namespace NorbeRex.Lun11.View
{
    /// <summary>
    /// SIM-карта LUN-11: использование, роуминг, перезагрузка модема
    /// </summary>
    public partial class SimView : UserControl
    {
        public SimView()
        {
            InitializeComponent();
        }
    }
}

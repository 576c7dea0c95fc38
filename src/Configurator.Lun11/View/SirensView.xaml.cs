using System.Windows.Controls;

namespace NorbeRex.Lun11.View
{
    /// <summary>
    /// Сирены LUN-11: длительности сигналов и группы каждой сирены
    /// </summary>
    public partial class SirensView : UserControl
    {
        public SirensView()
        {
            InitializeComponent();
        }
    }
}

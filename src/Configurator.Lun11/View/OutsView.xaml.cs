using System.Windows.Controls;

namespace NorbeRex.Lun11.View
{
    /// <summary>
    /// Выходы LUN-11: тип, зона и группы каждого выхода
    /// </summary>
    public partial class OutsView : UserControl
    {
        public OutsView()
        {
            InitializeComponent();
        }
    }
}

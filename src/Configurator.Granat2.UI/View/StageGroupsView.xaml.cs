using System.Windows.Controls;

namespace NorbeRex.Granat2.UI.View
{
    /// <summary>
    /// Arming/disarming schedule of GT Panel: the group, its schedule mode and the times of each day of the week
    /// </summary>
    public partial class StageGroupsView : UserControl
    {
        public StageGroupsView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace NorbeRex.Lun11.View
{
    /// <summary>
    /// Клавиатуры LUN-11: число клавиатур, их группы и тампер, зоны клавиатур
    /// </summary>
    public partial class KeyboardsView : UserControl
    {
        public KeyboardsView()
        {
            InitializeComponent();
        }
    }
}

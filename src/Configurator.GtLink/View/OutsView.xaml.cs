using System.Windows.Controls;

namespace NorbeRex.GtLink.View
{
    /// <summary>
    /// Выходы GT-Link: тип и режим каждого выхода
    /// </summary>
    public partial class OutsView : UserControl
    {
        public OutsView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace NorbeRex.Lun11.View
{
    /// <summary>
    /// Пожарная подсистема LUN-11: тайм-ауты и тревога по повторному срабатыванию
    /// </summary>
    public partial class FireView : UserControl
    {
        public FireView()
        {
            InitializeComponent();
        }
    }
}

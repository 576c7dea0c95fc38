using System.Windows.Controls;

namespace NorbeRex.Lun11.View
{
    /// <summary>
    /// Считыватели LIND LUN-11: число считывателей и группа каждого
    /// </summary>
    public partial class LindsView : UserControl
    {
        public LindsView()
        {
            InitializeComponent();
        }
    }
}

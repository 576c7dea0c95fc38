/*
 * Code-behind for a WPF user control; the constructor only loads its XAML layout.
 */
using NorbeRex.Lun11M.ViewModel;
using System.Windows.Controls;
using NorbeRex.Lun11.ViewModel;

namespace NorbeRex.Lun11M.View
{
    public partial class CrowVideoView : UserControl
    {
        public CrowVideoView()
        {
            InitializeComponent();
        }
    }
}

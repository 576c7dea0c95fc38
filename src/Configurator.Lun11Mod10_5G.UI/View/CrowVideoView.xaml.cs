/*
 * Code-behind for a WPF user control whose whole layout and behavior come from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod10_5G.UI.View
{
    /// <summary>
    /// Логика взаимодействия для CrowVideoView.xaml
    /// </summary>
    public partial class CrowVideoView : UserControl
    {
        public CrowVideoView()
        {
            // Loads the XAML markup and assigns its named elements, so any code using them must
            // run after this.
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a WPF view that only loads its XAML markup in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod3.UI.View
{
    /// <summary>
    /// CrowVideoView.xaml
    /// </summary>
    public partial class CrowVideoView 
    {

        public CrowVideoView()
        {
            InitializeComponent();
        }

    }
}

/*
 * Code-behind for a WPF view; its constructor loads the XAML markup and adds no further setup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace NorbeRex.Lun11Mod3.UI.View
{
    /// <summary>
    /// GPRSView.xaml
    /// </summary>
    public partial class GPRSView 
    {
        public GPRSView()
        {
            InitializeComponent();
         
        }
    }
}

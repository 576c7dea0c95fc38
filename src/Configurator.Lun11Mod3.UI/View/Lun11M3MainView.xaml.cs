/*
 * Code-behind for a WPF view that only loads its XAML markup in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod3.UI.View
{
    /// <summary>
    /// Lun11M3MainView.xaml
    /// </summary>
    public partial class Lun11M3MainView 
    {

        public Lun11M3MainView()
        {
            InitializeComponent();
        }
    }
}

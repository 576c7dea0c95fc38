/*
 * Code-behind for a WPF view whose constructor only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod3.UI.View
{
    /// <summary>
    /// LanComView.xaml
    /// </summary>
    public partial class LanComView 
    {
        public LanComView()
        {
            InitializeComponent();

        }
    }
}

/*
 * Code-behind for a WPF view whose constructor just loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod3.UI.View
{
    /// <summary>
    /// SimView.xaml
    /// </summary>
    public partial class SimView 
    {
        public SimView()
        {
            InitializeComponent();
          
        }
    }
}

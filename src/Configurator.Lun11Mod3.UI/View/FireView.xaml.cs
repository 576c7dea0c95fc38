/*
 * Code-behind for a WPF view whose constructor just loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod3.UI.View
{
    /// <summary>
    /// FireView.xaml
    /// </summary>
    public partial class FireView 
    {
        public FireView()
        {
            InitializeComponent();
        }
    }
}

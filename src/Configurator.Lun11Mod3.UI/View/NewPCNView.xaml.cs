/*
 * Code-behind for a WPF view whose constructor only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod3.UI.View
{
    /// <summary>
    /// NewPCNView.xaml
    /// </summary>
    public partial class NewPCNView 
    {
        public NewPCNView()
        {
            InitializeComponent();
 
        }
    }
}

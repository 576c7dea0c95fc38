/*
 * Code-behind for a WPF view with no logic of its own beyond loading its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod3.UI.View
{
    /// <summary>
    /// AdditionalView.xaml
    /// </summary>
    public partial class AdditionalView
    {
        public AdditionalView()
        {
            InitializeComponent();
        }
    }
}

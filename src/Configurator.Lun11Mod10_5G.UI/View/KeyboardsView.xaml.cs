/*
 * The constructor only loads this WPF user control's XAML and adds no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod10_5G.UI.View
{
    /// <summary>
    /// Логика взаимодействия для KeyboardsView.xaml
    /// </summary>
    public partial class KeyboardsView : UserControl
    {
        public KeyboardsView()
        {
            // Must run first in the constructor, since named elements from the XAML are unset
            // until it returns.
            InitializeComponent();
        }
    }
}

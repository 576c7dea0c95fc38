/*
 * A WPF user control with no logic of its own; its content is defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod10_5G.UI.View
{
    /// <summary>
    /// Логика взаимодействия для ExtendersView.xaml
    /// </summary>
    public partial class ExtendersView : UserControl
    {
        public ExtendersView()
        {
            // Builds the control's visual tree from XAML; without this call the control would
            // render empty.
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a WPF user control that only loads its XAML-defined layout when it is
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod10_5G.UI.View
{
    /// <summary>
    /// Логика взаимодействия для Lun11m10_5GMainView.xaml
    /// </summary>
    public partial class Lun11m10_5GMainView : UserControl
    {
        public Lun11m10_5GMainView()
        {
            InitializeComponent();
        }
    }
}

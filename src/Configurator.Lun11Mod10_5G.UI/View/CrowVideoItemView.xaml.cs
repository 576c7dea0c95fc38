/*
 * Code-behind for a WPF user control that has no logic beyond loading its XAML-defined layout in
 * the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod10_5G.UI.View
{
    /// <summary>
    /// Логика взаимодействия для CrowVideoItemView.xaml
    /// </summary>
    public partial class CrowVideoItemView : UserControl
    {
        public CrowVideoItemView()
        {
            InitializeComponent();
        }
    }
}

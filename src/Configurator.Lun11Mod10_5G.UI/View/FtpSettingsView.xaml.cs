/*
 * Code-behind for a WPF user control whose constructor only builds the layout described by its
 * XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod10_5G.UI.View
{
    /// <summary>
    /// Логика взаимодействия для FtpSettingsView.xaml
    /// </summary>
    public partial class FtpSettingsView : UserControl
    {
        public FtpSettingsView()
        {
            InitializeComponent();
        }
    }
}

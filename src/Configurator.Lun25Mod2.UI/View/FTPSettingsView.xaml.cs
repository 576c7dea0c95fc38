/*
 * Code-behind for a WPF user control whose constructor loads its layout from XAML.
 */
using System.Windows.Controls;

namespace NorbeRex.Lun25Mod2.UI.View
{
    public partial class FTPSettingsView : UserControl
    {
        public FTPSettingsView()
        {
            InitializeComponent();
        }
    }
}

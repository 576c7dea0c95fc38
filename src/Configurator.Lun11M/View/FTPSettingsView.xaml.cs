/*
 * Code-behind for the FTP settings editor; it only loads its markup.
 */
using NorbeRex.Lun11M.ViewModel;
using System.Windows.Controls;

namespace NorbeRex.Lun11M.View
{
    public partial class FTPSettingsView : UserControl
    {
        public FTPSettingsView()
        {
            InitializeComponent();
        }
    }
}

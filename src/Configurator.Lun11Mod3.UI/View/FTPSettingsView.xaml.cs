/*
 * Code-behind for a WPF view that does nothing beyond loading its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod3.UI.View
{
    /// <summary>
    /// FTPSettingsView.xaml
    /// </summary>
    public partial class FTPSettingsView 
    {

        public FTPSettingsView()
        {
            InitializeComponent();
           
        }

    }
}

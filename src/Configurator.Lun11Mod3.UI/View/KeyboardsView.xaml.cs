/*
 * Code-behind for a WPF view; the constructor loads the XAML markup, which must happen before any
 * element declared there is used.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NorbeRex.Lun11Mod3.UI.View
{
    /// <summary>
    /// Логика взаимодействия для KeyboardsView.xaml
    /// </summary>
    public partial class KeyboardsView 
    {
        public KeyboardsView()
        {
            InitializeComponent();
        }

        private void LstZonesKeyDown(object sender, KeyEventArgs e)
        {
         
        }
    }
}

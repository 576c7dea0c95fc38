/*
 * Code-behind for a WPF view; the constructor loads the XAML markup, and named controls stay null
 * until InitializeComponent returns.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NorbeRex.Lun11Mod3.UI.View
{
    /// <summary>
    /// Логика взаимодействия для ExtendersView.xaml
    /// </summary>
    public partial class ExtendersView 
    {
    
        public ExtendersView()
        {
            InitializeComponent();
          
        }

       
        private void lstZones_KeyDown(object sender, KeyEventArgs e)
        {
         
        }
    }
}

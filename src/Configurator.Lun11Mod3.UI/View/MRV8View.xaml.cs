/*
 * Code-behind for a WPF view; the constructor loads the XAML markup, so its declared elements
 * exist only after it returns.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace NorbeRex.Lun11Mod3.UI.View
{
    /// <summary>
    /// Логика взаимодействия для MRV8View.xaml
    /// </summary>
    public partial class MRV8View 
    {
        public MRV8View()
        {
            InitializeComponent();
      
        }

        private void ListView_KeyDown(object sender, KeyEventArgs e)
        {
           
        }
    }
}

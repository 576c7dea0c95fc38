using System.Windows.Controls;

namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Логика взаимодействия для Tk17View.xaml
    /// </summary>
    public partial class Tk17View : UserControl
    {
        public Tk17View()
        {
            InitializeComponent();
        }
    }
}

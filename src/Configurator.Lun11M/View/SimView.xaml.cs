using System.Windows.Controls;


namespace NorbeRex.Lun11M.View
{
    /// <summary>
    /// Logica di interazione per SimView.xaml
    /// </summary>
    public partial class SimView :  System.Windows.Controls.UserControl
    {
        public SimView()
        {
            InitializeComponent();
        }  
    }
}

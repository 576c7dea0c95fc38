using System.Windows.Controls;


namespace NorbeRex.Lun11M.View
{
    /// <summary>
    /// Logica di interazione per TK17View.xaml
    /// </summary>
    public partial class TK17View :  System.Windows.Controls.UserControl
    {
        public TK17View()
        {
            InitializeComponent();
        }        
    }
}

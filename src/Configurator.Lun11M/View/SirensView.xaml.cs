using System.Windows.Controls;


namespace NorbeRex.Lun11M.View
{
    /// <summary>
    /// Logica di interazione per SirensView.xaml
    /// </summary>
    public partial class SirensView :  System.Windows.Controls.UserControl
    {
        public SirensView()
        {
            InitializeComponent();
        }        
    }
}

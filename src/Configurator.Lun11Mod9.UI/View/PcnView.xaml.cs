using System.Windows.Controls;


namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Логика взаимодействия для PcnView.xaml
    /// </summary>
    public partial class PcnView : UserControl
    {
        public PcnView()
        {
            InitializeComponent();
        }
    }
}

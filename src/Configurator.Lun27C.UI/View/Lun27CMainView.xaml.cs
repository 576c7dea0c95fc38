namespace NorbeRex.Lun27C.UI.View
{
    /// <summary>
    /// Interaction logic for Lun27CMainView.xaml
    /// </summary>
    public partial class Lun27CMainView
    {
        public Lun27CMainView()
        {
            InitializeComponent();
        }
    }
}

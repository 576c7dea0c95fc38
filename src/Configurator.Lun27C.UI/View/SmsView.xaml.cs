namespace NorbeRex.Lun27C.UI.View
{
    /// <summary>
    /// Interaction logic for SmsView.xaml
    /// </summary>
    public partial class SmsView
    {
        public SmsView()
        {
            InitializeComponent();
        }
    }
}

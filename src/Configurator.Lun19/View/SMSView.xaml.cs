namespace NorbeRex.Lun19.View
{
    /// <summary>
    /// Lógica de interacción para SMSView.xaml
    /// </summary>
    public partial class SMSView
    {
        public SMSView()
        {
            InitializeComponent();
        }
    }
}

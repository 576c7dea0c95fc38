namespace NorbeRex.Lun19.View
{
    /// <summary>
    /// Lógica de interacción para LanWIFIView.xaml
    /// </summary>
    public partial class LanWIFIView
    {
        public LanWIFIView()
        {
            InitializeComponent();
        }
    }
}

namespace NorbeRex.Lun19.View
{
    /// <summary>
    /// Lógica de interacción para GPRSView.xaml
    /// </summary>
    public partial class GPRSView
    {
        public GPRSView()
        {
            InitializeComponent();
        }
    }
}

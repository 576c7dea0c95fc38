namespace NorbeRex.Lun19.View
{
    /// <summary>
    /// Lógica de interacción para SimView.xaml
    /// </summary>
    public partial class SimView
    {
        public SimView()
        {
            InitializeComponent();
        }
    }
}

namespace NorbeRex.Lun19.View
{
    /// <summary>
    /// Lógica de interacción para WirelesSirensView.xaml
    /// </summary>
    public partial class WirelesSirensView
    {
        public WirelesSirensView()
        {
            InitializeComponent();
        }
    }
}

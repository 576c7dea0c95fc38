namespace NorbeRex.Lun19.View
{
    /// <summary>
    /// Lógica de interacción para WirelessOutputsView.xaml
    /// </summary>
    public partial class WirelessOutputsView
    {
        public WirelessOutputsView()
        {
            InitializeComponent();
        }
    }
}

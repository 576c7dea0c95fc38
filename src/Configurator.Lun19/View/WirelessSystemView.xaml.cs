namespace NorbeRex.Lun19.View
{
    /// <summary>
    /// Lógica de interacción para WirelessSystemView.xaml
    /// </summary>
    public partial class WirelessSystemView
    {
        public WirelessSystemView()
        {
            InitializeComponent();
        }
    }
}

namespace NorbeRex.Lun19.View
{
    /// <summary>
    /// Lógica de interacción para VoiceCSDView.xaml
    /// </summary>
    public partial class VoiceCSDView
    {
        public VoiceCSDView()
        {
            InitializeComponent();
        }
    }
}

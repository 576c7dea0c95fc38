namespace NorbeRex.Lun19.View
{
    /// <summary>
    /// Lógica de interacción para PCNView.xaml
    /// </summary>
    public partial class PCNView
    {
        public PCNView()
        {
            InitializeComponent();
        }
    }
}

namespace NorbeRex.Lun19.View
{
    /// <summary>
    /// Lógica de interacción para RemoteUpdateView.xaml
    /// </summary>
    public partial class RemoteUpdateView
    {
        public RemoteUpdateView()
        {
            InitializeComponent();
        }
    }
}

namespace NorbeRex.Lun19.View
{
    /// <summary>
    /// Lógica de interacción para RemoteConfigsView.xaml
    /// </summary>
    public partial class RemoteConfigsView
    {
        public RemoteConfigsView()
        {
            InitializeComponent();
        }
    }
}

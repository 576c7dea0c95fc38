namespace NorbeRex.Lun19.View
{
    /// <summary>
    /// Lógica de interacción para Lun19MainView.xaml
    /// </summary>
    public partial class Lun19MainView
    {
        public Lun19MainView()
        {
            InitializeComponent();
        }
    }
}

namespace NorbeRex.Lun19.View
{
    /// <summary>
    /// Lógica de interacción para AdditionalView.xaml
    /// </summary>
    public partial class AdditionalView
    {
        public AdditionalView()
        {
            InitializeComponent();
        }
    }
}

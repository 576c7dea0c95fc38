namespace NorbeRex.Lun27C.UI.View
{
    /// <summary>
    /// Interaction logic for TextSmsView.xaml
    /// </summary>
    public partial class TextSmsView
    {
        public TextSmsView()
        {
            InitializeComponent();
        }
    }
}

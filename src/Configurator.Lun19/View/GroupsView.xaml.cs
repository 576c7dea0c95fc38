namespace NorbeRex.Lun19.View
{
    /// <summary>
    /// Lógica de interacción para GroupsView.xaml
    /// </summary>
    public partial class GroupsView
    {
        public GroupsView()
        {
            InitializeComponent();
        }
    }
}

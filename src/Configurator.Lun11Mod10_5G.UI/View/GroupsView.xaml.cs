using System.Windows;
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod10_5G.UI.View
{
    /// <summary>
    /// Логика взаимодействия для GroupsView.xaml
    /// </summary>
    public partial class GroupsView : UserControl
    {
        public GroupsView()
        {
            InitializeComponent();
        }
    }
}

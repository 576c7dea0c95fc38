using System.Windows.Controls;

namespace NorbeRex.Lun11.View
{
    /// <summary>
    /// Группы LUN-11: тип, задержки и пароли групп; коды, ключи, телефоны и ведущие группы выбранной группы
    /// </summary>
    public partial class GroupsView : UserControl
    {
        public GroupsView()
        {
            InitializeComponent();
        }
    }
}

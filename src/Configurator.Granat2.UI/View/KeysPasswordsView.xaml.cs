using System.Windows.Controls;

namespace NorbeRex.Granat2.UI.View
{
    /// <summary>
    /// Users of GT Panel: key, password and duress password of each user, the groups a user may control, copying of a user's groups
    /// </summary>
    public partial class KeysPasswordsView : UserControl
    {
        public KeysPasswordsView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its
 * markup.
 */
namespace NorbeRex.Lun25.UI.View
{
    using System.Windows.Controls;

    /// <summary>Interaction logic for Lun25MainView.xaml</summary>
    public partial class Lun25MainView : UserControl
    {
        #region Public Constructors

        public Lun25MainView()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}

/*
 * Code-behind for a WPF user control that loads its markup-defined layout in the constructor and
 * carries a key-down handler for a list view.
 */
namespace NorbeRex.Lun25.UI.View
{
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>Interaction logic for OutsView.xaml</summary>
    public partial class OutsView : UserControl
    {
        #region Public Constructors

        public OutsView() { this.InitializeComponent(); }

        #endregion

        #region Methods

        private void ListView_KeyDown(object sender, KeyEventArgs e)
        {
            
        }

        #endregion
    }
}

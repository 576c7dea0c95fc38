/*
 * Code-behind for a WPF user control that loads its XAML and exposes one settable flag.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Interaction logic for GroupsView.xaml
    /// </summary>
    public partial class GroupsView : UserControl
    {
        #region Свойства

        /// <summary>
        /// A plain auto-property: setting it raises no change notification and starts no refresh of
        /// the view.
        /// </summary>
        public bool NeedChangeSelectedGroups { get; set; }

        #endregion


        #region Обработчики событий

        private void lstGroups_KeyDown(object sender, KeyEventArgs e)
        {
        }

        #endregion


        #region Конструкторы

        public GroupsView()
        {
            // Builds the control tree from markup, so it must come before any use of named
            // elements.
            this.InitializeComponent();
        }

        #endregion
    }
}

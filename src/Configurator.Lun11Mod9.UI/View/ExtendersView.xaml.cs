/*
 * Code-behind for a WPF user control whose constructor builds the control from its XAML.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Interaction logic for ExtendersView.xaml
    /// </summary>
    public partial class ExtendersView : UserControl
    {
        #region Обработчики событий

        private void lstZones_KeyDown(object sender, KeyEventArgs e)
        {
        }

        #endregion

        #region Конструкторы

        public ExtendersView()
        {
            // InitializeComponent creates the element tree, so named elements from the markup
            // exist only after this call.
            this.InitializeComponent();
        }

        #endregion
    }
}

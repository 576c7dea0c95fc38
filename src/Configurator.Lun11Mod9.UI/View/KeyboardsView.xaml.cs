/*
 * Code-behind for a WPF user control whose constructor builds the control from its XAML markup.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Interaction logic for KeyboardsView.xaml
    /// </summary>
    public partial class KeyboardsView : UserControl
    {

        #region Обработчики событий

        private void LstZonesKeyDown(object sender, KeyEventArgs e)
        {
        }

        #endregion


        #region Конструкторы

        public KeyboardsView()
        {
            // InitializeComponent creates the element tree; named elements from the markup are
            // available only after this call.
            this.InitializeComponent();
        }

        #endregion
    }
}

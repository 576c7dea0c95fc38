/*
 * Code-behind for a WPF user control whose constructor builds the control from its XAML markup.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Interaction logic for Mrv8View.xaml
    /// </summary>
    public partial class Mrv8View : UserControl
    {
        #region Обработчики событий

        private void ListView_KeyDown(object sender, KeyEventArgs e)
        {
        }

        #endregion


        #region Конструкторы

        public Mrv8View()
        {
            // InitializeComponent creates the element tree; named elements from the markup exist
            // only after this call.
            this.InitializeComponent();
        }

        #endregion
    }
}

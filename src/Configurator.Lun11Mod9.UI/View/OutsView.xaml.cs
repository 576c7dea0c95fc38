/*
 * Code-behind for a WPF user control whose constructor builds the control from its XAML markup.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace NorbeRex.Lun11Mod9.UI.View
{
    /// <summary>
    /// Логика взаимодействия для OutsView.xaml
    /// </summary>
    public partial class OutsView : UserControl
    {
        #region Обработчики событий

        private void ListView_KeyDown(object sender, KeyEventArgs e)
        {
        }

        #endregion


        #region Конструкторы

        public OutsView()
        {
            // InitializeComponent creates the element tree; named elements from the markup exist
            // only after this call.
            this.InitializeComponent();
        }

        #endregion
    }
}

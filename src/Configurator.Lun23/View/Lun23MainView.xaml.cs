/*
 * Code-behind for the main view that only loads its XAML-defined content in the constructor.
 */
using System.Windows.Controls;

namespace NorbeRex.Lun23.View
{
    /// <summary>
    /// Логика взаимодействия для Lun23MainView.xaml
    /// </summary>
    public partial class Lun23MainView : UserControl
    {
        #region Constructor

        public Lun23MainView()
        {
            InitializeComponent();
        }

        #endregion
    }
}

/*
 * Code-behind for SmsView that only loads its XAML-defined content in the constructor and has no
 * handlers or state of its own.
 */
using System.Windows.Controls;
using Ext = NorbeRex.Lun23.Extensions.Lun23Extensions;
using Lib = NorbeRex.Lun23.ViewModel;

namespace NorbeRex.Lun23.View
{
    /// <summary>
    /// Логика взаимодействия для SmsView.xaml
    /// </summary>
    public partial class SmsView : UserControl
    {
        #region Constructor

        public SmsView()
        {
            InitializeComponent();
        }
        #endregion
    }
}

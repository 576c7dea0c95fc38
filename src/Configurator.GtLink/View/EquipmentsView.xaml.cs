using System;
using System.Windows;
using System.Windows.Controls;
using NorbeRex.GtLink.ViewModel;

namespace NorbeRex.GtLink.View
{
    /// <summary>
    /// Радиоустройства GT-Link: список привязанных датчиков и брелоков, настройки выбранного
    /// </summary>
    public partial class EquipmentsView : UserControl
    {
        public EquipmentsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Список ретрансляторов открыт: строка обновляет его и принимает следующий выбор
        /// </summary>
        private void Repeater_DropDownOpened(object sender, EventArgs e)
        {
            var row = (sender as FrameworkElement)?.DataContext as EquipmentViewModel;
            row?.MouseLeftButtonUpCommand.Execute(null);
        }
    }
}

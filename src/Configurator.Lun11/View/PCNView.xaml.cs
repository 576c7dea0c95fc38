using System.Windows.Controls;

namespace NorbeRex.Lun11.View
{
    /// <summary>
    /// Связь с ПЦН LUN-11: приоритеты каналов, номер панели и периоды тестов
    /// </summary>
    public partial class PCNView : UserControl
    {
        public PCNView()
        {
            InitializeComponent();
        }
    }
}

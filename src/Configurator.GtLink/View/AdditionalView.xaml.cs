using System.Windows.Controls;

namespace NorbeRex.GtLink.View
{
    /// <summary>
    /// Дополнительные настройки GT-Link: мастер-пароль, конфигурация по USB без пароля, тампер
    /// </summary>
    public partial class AdditionalView : UserControl
    {
        public AdditionalView()
        {
            InitializeComponent();
        }
    }
}

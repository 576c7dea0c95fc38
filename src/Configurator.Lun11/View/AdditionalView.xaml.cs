using System.Windows.Controls;

namespace NorbeRex.Lun11.View
{
    /// <summary>
    /// Дополнительно LUN-11: мастер-пароль и удалённая настройка
    /// </summary>
    public partial class AdditionalView : UserControl
    {
        public AdditionalView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace NorbeRex.LunTK.UI.View
{
    /// <summary>
    /// Interaction logic for TextSmsView.xaml
    /// </summary>
    public partial class TextSmsView : UserControl
    {
        public TextSmsView()
        {
            this.InitializeComponent();
        }
    }
}

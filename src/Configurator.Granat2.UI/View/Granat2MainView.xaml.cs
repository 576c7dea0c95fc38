using System.Windows.Controls;

namespace NorbeRex.Granat2.UI.View
{
    /// <summary>
    /// Main view of GT Panel: the device's category tree and the selected category's page (the sources hold no page view of it)
    /// </summary>
    public partial class Granat2MainView : UserControl
    {
        public Granat2MainView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace NorbeRex.Granat2.UI.View
{
    /// <summary>
    /// Additional settings of GT Panel: master password, remote configuration, time sync and summer time, sirens, tamper, groups of the remote LED and of the built-in siren
    /// </summary>
    public partial class AdditionalView : UserControl
    {
        public AdditionalView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind whose constructor only builds the view from its XAML markup.
 */
using System.Windows.Controls;

namespace NorbeRex.Lun11Mod5.UI.View
{
  public partial class WirelesSirensView
  {
    public WirelesSirensView()
    {
      InitializeComponent();
    }
  }
}

using System.Windows.Controls;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
  /// <summary>
  /// Interaction logic for InfoIcon.xaml
  /// </summary>
  public partial class InfoIcon : UserControl
  {
    /// <summary>
    /// Display-only control with no code of its own.
    /// </summary>
    public InfoIcon( )
    {
      InitializeComponent( );
    }
  }
}

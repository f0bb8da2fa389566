/*
 * Code-behind for a user control that only loads its XAML-defined content and holds no state or
 * logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
  /// <summary>
  /// Interaction logic for LoadingSpinner.xaml
  /// </summary>
  public partial class LoadingSpinner : UserControl
  {



    public LoadingSpinner(  )
    {
      InitializeComponent( );
    }
  }
}

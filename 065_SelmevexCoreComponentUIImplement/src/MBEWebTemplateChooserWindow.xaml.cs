/*
 * Window whose code-behind loads its XAML and makes a mouse double-click act like pressing the OK
 * button.
 */
using System.Windows;
using System.Windows.Input;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
  /// <summary>
  /// Interaction logic for MBEWebTemplateChooserWindow.xaml
  /// </summary>
  public partial class MBEWebTemplateChooserWindow : Window
  {
    public MBEWebTemplateChooserWindow( )
    {
      InitializeComponent( );
    }

    private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // The OK button's command runs only when it can currently execute.
      if (okButton.Command.CanExecute(null))
        okButton.Command.Execute(null);
    }
  }
}

using System.Windows;
using System.Windows.Controls;
using Selmevex.Core.Component.UI.Interfaces.DataObjects;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
  /// <summary>
  /// Interaction logic for DeleteAttributesControl.xaml
  /// </summary>
  public partial class DeleteAttributesControl : UserControl
  {
    /// <summary>
    /// Control whose view model is its DataContext.
    /// </summary>
    public DeleteAttributesControl( )
    {
      InitializeComponent( );
    }

    public AttributeViewModel ViewModel
    {
      get { return (AttributeViewModel)DataContext; }
      set { DataContext = value; }
    }

    /// <summary>
    /// Selection changes bubble as routed events; handling them here keeps the combo box from
    /// changing the selection of the enclosing grid.
    /// </summary>
    private void OnComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // This event is handled to prevent bubbling messing up the selection in the datagrid
      e.Handled = true;
    }
  }
}

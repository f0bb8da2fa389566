/*
 * Lets the user reorder inspection characteristics in EntityGrid by dragging one row onto another
 * row under the same parent. A mouse press records the characteristic under the pointer. Moving
 * with the left button held starts a drag only when that item is the selected one and no cell is
 * being edited. Drag-over scrolls near the grid's edges, and drop passes both items to the view
 * model's Reorder. The control also scrolls the selected characteristic into view when the view
 * model reports a new selection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Selmevex.Core.Component.UI.Interfaces.DataObjects;
using System.ComponentModel;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
  /// <summary>
  /// Interaction logic for InspectionPlanningControl.xaml
  /// </summary>
  public partial class InspectionPlanningControl : UserControl
  {
    public InspectionPlanningControl( )
    {
      InitializeComponent( );
    }

    private InspectionCharacteristic _dragTarget;
    private bool _editing;

    public InspectionPlanningViewModel ViewModel
    {
      get { return (InspectionPlanningViewModel)DataContext; }
      set
      {
        // The old view model is unsubscribed before DataContext is replaced, so it stops driving
        // this control; null is accepted on both sides.
        if (ViewModel != null)
          ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        DataContext = value;
        if (ViewModel != null)
          ViewModel.PropertyChanged += OnViewModelPropertyChanged;
      }
    }

    private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "SelectedCharacteristic")
      {
        var characteristic = ViewModel.SelectedCharacteristic;
        if (characteristic != null)
          EntityGrid.ScrollIntoView(characteristic);
      }
    }

    private object GetItemAtPoint(Point point)
    {
      // Try to find the data context of the first framework element stack from the top
      var element = InputHitTest(point) as UIElement;
      if (element == null)
        return null;

      while (true)
      {
        if (element == this)
          return null;

        if (element == null)
          return null;

        // Walks up from the hit element until it reaches a row container that the grid maps to an
        // item. ItemFromContainer returns UnsetValue for elements that are not containers, and
        // reaching this control ends the search with null.
        var item = EntityGrid.ItemContainerGenerator.ItemFromContainer(element);

        if (item != null && item != DependencyProperty.UnsetValue)
          return item;

        element = VisualTreeHelper.GetParent(element) as UIElement;
      }
    }

    private void OnGridMouseDown(object sender, MouseButtonEventArgs e)
    {
      _dragTarget = GetItemAtPoint(e.GetPosition(this)) as InspectionCharacteristic;
    }

    private void OnGridMouseMove(object sender, MouseEventArgs e)
    {
      if (e.LeftButton == MouseButtonState.Pressed && !IsEditing)
      {
        // A drag starts only when the press landed on the currently selected characteristic.
        if (_dragTarget != null && _dragTarget == ViewModel.SelectedCharacteristic)
          DragDrop.DoDragDrop(EntityGrid, ViewModel.SelectedCharacteristic, DragDropEffects.Move);
      }
      else
        _dragTarget = null;
    }

    private void OnGridDragOver(object sender, DragEventArgs e)
    {
      var mousePos = e.GetPosition(EntityGrid);
      // Within 25 pixels of the grid's top, the row above the hovered item is scrolled into view;
      // within 22 pixels of the bottom, the row below is. For a grid 400 pixels high, the lower
      // zone starts past Y 378.
      if (mousePos.Y < 25)
      {
        var target = GetItemAtPoint(e.GetPosition(this)) as InspectionCharacteristic;
        if (target != null)
        {
          var previous = target.Previous;
          if (previous != null)
            EntityGrid.ScrollIntoView(previous);
        }
      }
      else if (mousePos.Y > EntityGrid.ActualHeight - 22)
      {
        var target = GetItemAtPoint(e.GetPosition(this)) as InspectionCharacteristic;
        if (target != null)
        {
          var next = target.Next;
          if (next != null)
            EntityGrid.ScrollIntoView(next);
        }
      }
    }

    private void OnGridDrop(object sender, DragEventArgs e)
    {
      _dragTarget = null;

      var target1 = e.Data.GetData(typeof(InspectionCharacteristic)) as InspectionCharacteristic;
      var target2 = GetItemAtPoint(e.GetPosition(this)) as InspectionCharacteristic;
      // Items with different parents are not reordered.
      if (target1 != null && target2 != null && target1.Parent == target2.Parent)
        ViewModel.Reorder(target1, target2);
    }


    private void OnGridBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
    {
      IsEditing = true;
    }

    private void OnGridCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
    {
      IsEditing = false;
    }

    bool IsEditing
    {
      get { return _editing; }
      set { _editing = value; }
    }
  }
}

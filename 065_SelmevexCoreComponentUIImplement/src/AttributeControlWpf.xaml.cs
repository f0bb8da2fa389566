/*
 * Hosts a DevExpress grid of AttributeEditorRow items that belongs to an AttributeViewModel.
 * Selection and scrolling are synced both ways. A grid selection writes SelectedFieldName. Changes
 * to SelectedFieldName or TopDisplayedRowIndex in the model move the grid's selection or its top
 * row. The ViewModel setter installs a PreserveScrollInfo callback, so the model can capture the
 * current top row. Two nested template selectors choose cell templates from the grid's resources.
 * One uses the row state and the other uses the editor type. Custom column sorts are swallowed.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Selmevex.Core.Component.UI.Interfaces.DataObjects;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls;

/// <summary>
/// Interaction logic for AttributeControlWpf.xaml
/// </summary>
public partial class AttributeControlWpf : UserControl
{

    /// <summary>
    /// This field is set only through ViewModel. The selection handler reads it, so ViewModel must
    /// be assigned before the grid raises a selection change.
    /// </summary>
    private AttributeViewModel _viewModel;

    public AttributeControlWpf()
    {
        this.InitializeComponent();

        this.MainGridControl.SelectionChanged += this.FieldGrid_OnSelectionChanged;

        // The grid must already have columns at index 1 and 2 after InitializeComponent. Index 1
        // gets the state-based label selector, and index 2 gets the editor-type selector.
        this.MainGridControl.Columns[1].CellTemplateSelector = new FieldCaptionTemplateSelector();
        this.MainGridControl.Columns[2].CellTemplateSelector = new MultiEditorsTemplateSelector();

    }


  

        private void FieldGrid_OnSelectionChanged(object sender, RoutedEventArgs e)
    {
        // When nothing is selected, SelectedItem is null and SelectedFieldName becomes null.
        this._viewModel.SelectedFieldName = ((AttributeEditorRow?)this.MainGridControl.SelectedItem)?.FieldName;

    }

    public AttributeViewModel ViewModel
    {
        get => this._viewModel;
        set
        {
            // Unhooks the old view model first so a replaced one no longer fires into this control.
            if (this._viewModel != null)
                this._viewModel.PropertyChanged -= this.ViewModelPropertyChanged;
            this._viewModel = value;
            this._viewModel.PropertyChanged += this.ViewModelPropertyChanged;

            // This callback lets the model record the grid's current top row into
            // TopDisplayedRowIndex. That value is restored later through the TopDisplayedRowIndex
            // branch below.
            this._viewModel.PreserveScrollInfo = () =>
            {
                this._viewModel.TopDisplayedRowIndex = ((TableView)this.MainGridControl.View).TopRowIndex;
            };
            // DataContext is set last, so bindings see a model that already has its handler and
            // callback in place.
            this.DataContext = this._viewModel;
        }
    }

    private void ViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "SelectedFieldName")
        {
            // With no rows there is nothing to select, and the grid selection is left alone.
            if (this._viewModel.EditorRows.Count > 0)
            {

                // A field name that matches no row gives null, which clears the grid selection.
                this.MainGridControl.SelectedItem = this._viewModel.EditorRows.FirstOrDefault(r => r.FieldName == this._viewModel.SelectedFieldName);
            }
        }
        else if (e.PropertyName == "TopDisplayedRowIndex")
        {
            ((TableView)this.MainGridControl.View).TopRowIndex = this._viewModel.TopDisplayedRowIndex;

        }

    }

    /// <summary>
    /// Every pair is marked handled without setting a result, so the grid never applies its own
    /// value comparison.
    /// </summary>
    private void FrameworkElement_OnSorting(object sender, CustomColumnSortEventArgs e)
    {
        e.Handled = true;
    }

    #region FieldCaption Column Cell Design

    /// <summary>
    /// Picks the caption cell's label template by row state. Modified and deleted gives
    /// ModifiedDeletedLabel, only modified gives ModifiedLabel, only deleted gives DeletedLabel,
    /// and anything else, including a null row, gives BasicLabel.
    /// </summary>
    public class FieldCaptionTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var cell = (GridCellData)item;
            var source = ((GridViewBase)cell.View).Grid;

            var row = (AttributeEditorRow?)cell.RowData.Row;

            var resource = "BasicLabel";

            if (row != null) {
                if (row.IsModified && row.IsDeleted)
                {
                    resource = "ModifiedDeletedLabel";
                }
                else if (row.IsModified)
                {
                    resource = "ModifiedLabel";
                }
                else if (row.IsDeleted)
                {
                    resource = "DeletedLabel";
                }
            }
            // Templates are looked up by key in the grid's own resources, not in this control's
            // resources.
            return (DataTemplate)((FrameworkElement)source).Resources[resource];
        }
    }
    #endregion

    public class MultiEditorsTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Note that, here, we use code similar to what is displayed in
            // https://docs.devexpress.com/WPF/3722/controls-and-libraries/data-grid/data-presentation/templates/how-to-use-conditional-template-selection ;
            // however, in our scenario, we're handling cells, not rows.
            var cell = (GridCellData)item;
            var source = ((GridViewBase)cell.View).Grid;
            var row = (AttributeEditorRow?)cell.RowData.Row;

            string resource = "TextEdit";
            // A null row falls back to StandardTextEdit, which keeps the "TextEdit" resource.
            SelmevexSpecialEditorType type = row?.EditorType ?? SelmevexSpecialEditorType.StandardTextEdit;
            switch (type)
            {

                case SelmevexSpecialEditorType.StandardTextEdit:
                    break;
                case SelmevexSpecialEditorType.ComboBoxEdit:
                    resource = "ComboBoxEdit";
                    break;
                case SelmevexSpecialEditorType.ComboBox:
                    resource = "ComboBox";
                    break;
                case SelmevexSpecialEditorType.CheckEdit:
                    resource = "CheckEdit";
                    break;
                case SelmevexSpecialEditorType.CheckEditTriState:
                    resource = "CheckEditTriState";
                    break;
                case SelmevexSpecialEditorType.ButtonEdit:
                    resource = "ButtonEdit";
                    break;
                case SelmevexSpecialEditorType.PopupColorEdit:
                    resource = "PopupColorEdit";
                    break;
                case SelmevexSpecialEditorType.DateEdit:
                    resource = "DateEdit";
                    break;
                // IntegerEdit and FloatingEdit share the SpinEdit template.
                case SelmevexSpecialEditorType.IntegerEdit:
                    resource = "SpinEdit";
                    break;
                case SelmevexSpecialEditorType.FloatingEdit:
                    resource = "SpinEdit";
                    break;
                case SelmevexSpecialEditorType.WrapTextEdit:
                    resource = "TextEditWrap";
                    break;
                default:
                    // Any editor type not listed above throws instead of using a default template.
                    throw new ArgumentOutOfRangeException();


            }

            return (DataTemplate)((FrameworkElement)source).Resources[resource];
        }
    }
}

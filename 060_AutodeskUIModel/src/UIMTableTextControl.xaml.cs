/*
 * Connects a table text control to the UIMText model in its DataContext, so that model events
 * asking for the selected text are answered by the control's templated text box. The subscription
 * follows the DataContext: it moves from the old item to the new one when the DataContext changes.
 * It is dropped on Unloaded and restored on Loaded.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.UIModel.Events;
using System.Windows.Controls.Primitives;


namespace Autodesk.UIModel
{
    /// <summary>
    /// Interaction logic for UIMTableTextControl.xaml
    /// </summary>
    public partial class UIMTableTextControl : Control
    {
        public UIMTableTextControl()
        {
            InitializeComponent();
            this.DataContextChanged += _TextControl_DataContextChanged;
            Unloaded += _TextControl_Unloaded;
            Loaded += _TextControl_Loaded;
        }


        public TextBox GetTextBox()
        {
            // Returns null until the template is applied, or when the LabelText part is missing or
            // isn't a TextBox.
            return this.GetTemplateChild("LabelText") as System.Windows.Controls.TextBox;
        }


        private void _TextControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UIMText? oldItem = e.OldValue as UIMText ;
            UIMText? newItem = e.NewValue as UIMText;
            if (oldItem != null)
                this._UnhookItemEvents(oldItem);
            if (newItem != null)
                this._HookItemEvents(newItem);
        }

        /// <summary>
        /// Unhooks the item, so it no longer references this control; Loaded hooks it again.
        /// </summary>
        private void _TextControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is UIMText item)
                this._UnhookItemEvents(item);
        }

        private void _TextControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is UIMText item)
            {
                // Unhooking first keeps the handler from being attached twice when the DataContext
                // change has already hooked this item. Removing a handler that isn't attached has
                // no effect.
                this._UnhookItemEvents(item);
                this._HookItemEvents(item);
            }
        }

        private void _HookItemEvents(UIMText item)
        {
            item.ModelEvent += _Item_ModelEvent;
        }

        private void _UnhookItemEvents(UIMText item)
        {
            item.ModelEvent -= _Item_ModelEvent;
        }


        private void _Item_ModelEvent(object? sender, Autodesk.UIModel.Events.ModelEventArgs args)
        {
            // Events that arrive before the template exists, or when the part isn't an AdTextBox,
            // are ignored.
            AdTextBox? textBox = this.GetTextBox() as AdTextBox;
            if (textBox == null)
                return;

            // Only the selection-text request is handled, and the text box fills in the event
            // args. Other event types pass without effect.
            if (args.EventType == Autodesk.UIModel.Events.EModelEventType.EditorGetSelectionText)
                textBox._GetSelectionText(args as EditorSelectionTextEventArgs);
        }
    }
}

/*
 * Argument types for the ModelEvent that a UIMItem raises and that a view such as UIMCombobox
 * handles. ModelEventArgs fixes the event kind at construction and carries the target UI kind.
 * Each subclass ties one EModelEventType to the payload that kind needs, and the handler switches
 * on EventType and casts. Some payloads are requests to the view; others are answers the handler
 * writes back, as HasFocus is.
 */
using System;

namespace Autodesk.UIModel.Events
{
    class ModelEventArgs : EventArgs
    {
        public ModelEventArgs(EModelEventType type, EUIType uiType = EUIType.PropertyPanel)
        {
            EventType = type;
            UIType = uiType;
        }
        /// <summary>
        /// The initializer is overwritten by the constructor, which defaults to PropertyPanel on
        /// its own.
        /// </summary>
        public EUIType UIType { get; set; } = EUIType.PropertyPanel;
        /// <summary>
        /// Fixed after construction, so a handler's switch on it always sees the kind the subclass
        /// chose.
        /// </summary>
        public EModelEventType EventType { get; private set; }
    }

    class HasFocusEventArgs : ModelEventArgs
    {
        public HasFocusEventArgs(EUIType uiType = EUIType.PropertyPanel) : base(EModelEventType.HasFocus, uiType)
        { }
        /// <summary>
        /// Reply field: UIMCombobox's handler writes it from its edit box or from its own keyboard
        /// focus, and it stays false if no handler sets it.
        /// </summary>
        public bool HasFocus;
    }

    class HUDFocusSelectionEventArgs : ModelEventArgs
    {
        /// <summary>
        /// The true initializer is replaced by the constructor's bSelectAll argument.
        /// </summary>
        public bool IsSelectAll { get; set; } = true;

        public HUDFocusSelectionEventArgs(EModelEventType type, EUIType uiType, bool bSelectAll) : base(type, uiType)
        {
            IsSelectAll = bSelectAll;
        }
    }

    class EditorSelectionEventArgs : ModelEventArgs
    {
        /// <summary>
        /// Protected constructor: only the Get and Set subclasses create these, each fixing its own
        /// event kind and sharing the Selection payload.
        /// </summary>
        protected EditorSelectionEventArgs(EModelEventType type) : base(type, EUIType.PropertyPanel)
        { }

        public UIMEditorSelection Selection { get; set; }
    }

    class EditorGetSelectionEventArgs : EditorSelectionEventArgs
    {
        public EditorGetSelectionEventArgs() : base(EModelEventType.EditorGetSelection)
        { }
    }

    class EditorSetSelectionEventArgs : EditorSelectionEventArgs
    {
        public EditorSetSelectionEventArgs() : base(EModelEventType.EditorSetSelection)
        { }
    }

    class EditorSelectionTextEventArgs : ModelEventArgs
    {
        /// <summary>
        /// Follows the same pattern as the selection arguments, with the selection carried as text.
        /// </summary>
        protected EditorSelectionTextEventArgs(EModelEventType type) : base(type, EUIType.PropertyPanel)
        { }

        public string SelectionText { get; set; }
    }

    class EditorGetSelectionTextEventArgs : EditorSelectionTextEventArgs
    {
        public EditorGetSelectionTextEventArgs() : base(EModelEventType.EditorGetSelectionText)
        { }
    }

    class EditorSetSelectionTextEventArgs : EditorSelectionTextEventArgs
    {
        public EditorSetSelectionTextEventArgs() : base(EModelEventType.EditorSetSelectionText)
        { }
    }

    class EditorGetBoxSizeEventArgs : ModelEventArgs
    {
        public EditorGetBoxSizeEventArgs() : base(EModelEventType.EditorGetBoxSize, EUIType.PropertyPanel)
        { }
        public System.Windows.Size Size { get; set; }
    }

    class EditorSetTextColorArgs : ModelEventArgs
    {
        public EditorSetTextColorArgs() : base(EModelEventType.EditotSetTextColor, EUIType.PropertyPanel)
        { }
        public uint RGBAText { get; set; }
        public uint RGBASelectionBackground { get; set; }
    }

    class EditorSetFontSizeScaleArgs : ModelEventArgs
    {
        public EditorSetFontSizeScaleArgs() : base(EModelEventType.EditorSetFontSizeScale, EUIType.PropertyPanel)
        { }
        public string FontFamily { get; set; }
        public double FontSize { get; set; }
        public double FontSizeScale { get; set; }
    }

    class EditorSetEnableArrowArgs : ModelEventArgs
    {
        public EditorSetEnableArrowArgs() : base(EModelEventType.EditorSetEnableArrow, EUIType.PropertyPanel)
        { }
        public bool EnableArrow { get; set; }
    }

    class EditorLockSelectionArgs : ModelEventArgs
    {
        public EditorLockSelectionArgs() : base(EModelEventType.EditorLockSelection, EUIType.PropertyPanel)
        { }
        public bool LockSelection { get; set; }
    }

    class EditorSetAutoCompletOpenArgs : ModelEventArgs
    {
        public EditorSetAutoCompletOpenArgs() : base(EModelEventType.EditorSetAutoCompleteOpen, EUIType.PropertyPanel)
        { }

        public bool IsAutoCompleteOpen { get; set; }
    }

    /// <summary>
    /// The pre-sort and post-sort arguments carry no payload; the event kind alone is the message.
    /// </summary>
    class ListViewPreSortArgs : ModelEventArgs
    {
        public ListViewPreSortArgs() : base(EModelEventType.ListViewPreSort, EUIType.PropertyPanel)
        { }
    }

    class ListViewPostSortArgs : ModelEventArgs
    {
        public ListViewPostSortArgs() : base(EModelEventType.ListViewPostSort, EUIType.PropertyPanel)
        { }
    }
}

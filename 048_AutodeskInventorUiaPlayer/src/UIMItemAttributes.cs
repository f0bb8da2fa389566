/*
 * Defines the XML-serializable attribute records produced for UIM items. A base record copies an
 * item's class, text, id, enabled flag, error state and tooltips, and each subclass adds the
 * properties of one UIM item kind by chaining to the base constructor. Many records derive through
 * UIMComplexItemAttributes, which adds nothing of its own; the editor, rvec, label and
 * breadcrumb-item records derive from the base directly or through the editor record, and preset
 * entries derive from ItemAttributes instead. Every class keeps a parameterless constructor
 * alongside the item constructor, because XmlSerializer needs one to create instances.
 */
using Autodesk.Inventor.UiaModel;
using Autodesk.UIModel;
using Autodesk.UIModel.Preset;
using static Autodesk.UIModel.UIMItem;
using System.Windows;
using Autodesk.UIModel.HUD;
using System.Xml.Serialization;
using System.Xml;
using System.Windows.Interop;

namespace Autodesk.Inventor.UiaPlayer
{
    public class UIMItemAttributes : ItemAttributes
    {
        public UIMItemAttributes()
        {

        }

        /// <summary>
        /// Name comes from the item's Class, not from its Text. ToolTip is kept only when the
        /// item's tooltip is a string; any other content casts to null, and the setter turns that
        /// into "".
        /// </summary>
        public UIMItemAttributes(UIMItem item)
        {
            this.Name = item.Class;
            this.Text = item.Text;
            this.ID = item.Id;
            this.IsEnabled = item.IsEnabled;
            this.ErrorState = item.GetErrorState().ToString();
            this.ToolTip = item.ToolTip as string;

            // ErrorToolTip is filled only in the Error state and stays null in any other state.
            if (item.GetErrorState() == UIMErrorState.Error)
            {
                this.ErrorToolTip = item.ErrorToolTip as string;
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string Name { get; set; }
        string _Text = "";
        [System.Xml.Serialization.XmlAttribute]
        public string Text
        {
            get { return _Text; }
            // Null and empty both become "", so Text always reads non-null, and XmlSerializer,
            // which skips null attribute values, always writes it. ID and ToolTip follow the same
            // rule.
            set { _Text = (string.IsNullOrEmpty(value) ? "" : value); }
        }
        string _ID = "";
        [System.Xml.Serialization.XmlAttribute]
        public string ID
        {
            get { return _ID; }
            set { _ID = (string.IsNullOrEmpty(value) ? "" : value); }
        }

        [System.Xml.Serialization.XmlAttribute]
        public bool IsEnabled { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public string ErrorState { get; set; }
        string _ToolTip = "";
        [System.Xml.Serialization.XmlAttribute]
        public string ToolTip
        {
            get { return _ToolTip; }
            set { _ToolTip = (string.IsNullOrEmpty(value) ? "" : value); }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string ErrorToolTip { get; set; }
        //Set default value skip on serialization
        public bool ShouldSerializeErrorToolTip()
        {
            // XmlSerializer calls ShouldSerialize plus a property name to decide whether to write
            // that property, so ErrorToolTip appears only when it was set.
            return this.ErrorToolTip != null;
        }

    }
    public class UIMBreadCrumbItemAttributes : UIMItemAttributes
    {
        public UIMBreadCrumbItemAttributes()
        {

        }

        /// <summary>
        /// Breadcrumb items derive from the base record directly, not from the complex-item record
        /// that UIMBreadCrumb itself uses.
        /// </summary>
        public UIMBreadCrumbItemAttributes(UIMBreadCrumbItem breadCrumbItem)
            : base(breadCrumbItem)
        {
            this.IsEditing = breadCrumbItem.IsEditing;
            this.Editable = breadCrumbItem.Editable;
            this.IsActive = breadCrumbItem.IsActive;
            this.IsLastVisibleItem = breadCrumbItem.IsLastVisibleItem;
        }
        [System.Xml.Serialization.XmlAttribute]
        public bool IsEditing { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public bool Editable { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public bool IsActive { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public bool IsLastVisibleItem { get; set; }
    }

    public class UIMEditorAttributes : UIMItemAttributes
    {
        public UIMEditorAttributes()
        {

        }
        public UIMEditorAttributes(UIMEditor editor)
            : base(editor)
        {
            // State and ClientState are stored as enum names produced by ToString, so the XML
            // holds names rather than numbers.
            this.Value = editor.Value;
            this.State = editor.State.ToString();
            this.ClientState = editor.ClientState.ToString();
            this.SelectionText = editor.SelectionText;
            this.ReadOnly = editor.ReadOnly;
        }

        [System.Xml.Serialization.XmlAttribute]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public string State { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public string ClientState { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public string SelectionText { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public bool ReadOnly { get; set; }

    }
    public class UIMComplexItemAttributes : UIMItemAttributes
    {
        public UIMComplexItemAttributes()
        {

        }

        /// <summary>
        /// Adds no fields; it gives the complex-item records one common base type.
        /// </summary>
        public UIMComplexItemAttributes(UIMComplexItem complexItem)
            : base(complexItem)
        {
        }
    }
    public class UIMBreadCrumbAttributes : UIMComplexItemAttributes
    {
        public UIMBreadCrumbAttributes()
        {
        }
        /// <summary>
        /// Its items are recorded separately as UIMBreadCrumbItemAttributes, each with its own
        /// active and editing flags.
        /// </summary>
        public UIMBreadCrumbAttributes(UIMBreadCrumb breadCrumb)
            : base(breadCrumb)
        {
            this.VisibleItemCount = breadCrumb.VisibleItemCount;
            this.CanSwitchActiveItem = breadCrumb.CanSwitchActiveItem;
        }
        [System.Xml.Serialization.XmlAttribute]
        public int VisibleItemCount { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public bool CanSwitchActiveItem { get; set; }
    }
    public class UIMToolBarAttributes : UIMComplexItemAttributes
    {
        public UIMToolBarAttributes()
        {

        }
        /// <summary>
        /// Toolbars, header groups, command control groups and customized items add no fields
        /// beyond the base copy.
        /// </summary>
        public UIMToolBarAttributes(UIMToolBar toolBar)
            : base(toolBar)
        {
            
        }
    }
    public class UIMListViewAttributes : UIMComplexItemAttributes
    {
        public UIMListViewAttributes()
        {
        }
        /// <summary>
        /// Records whether the list view remembers states and shows a header; its rows are recorded
        /// separately as UIMListViewItemAttributes.
        /// </summary>
        public UIMListViewAttributes(UIMListView listView)
            : base(listView)
        {
            this.RememberStates = listView.RememberStates;
            this.HasHeader = listView.HasHeader;
        }
        [System.Xml.Serialization.XmlAttribute]
        public bool RememberStates { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public bool HasHeader { get; set; }

    }
    public class UIMListViewItemAttributes : UIMComplexItemAttributes
    {
        public UIMListViewItemAttributes()
        {
        }
        public UIMListViewItemAttributes(UIMListViewItem listViewItem)
            : base(listViewItem)
        {
            this.IsActive = listViewItem.IsActive;
        }
        [System.Xml.Serialization.XmlAttribute]
        public bool IsActive { get; set; }
    }
    public class UIMPresetAttributes : UIMComplexItemAttributes
    {
        public UIMPresetAttributes()
        {

        }

        public UIMPresetAttributes(Autodesk.UIModel.UIMPreset preset)
            : base(preset)
        {
            this.IsEyeDropperVisible = preset.IsEyeDropperVisible;
            // SelectedName is read from the preset's Presets collection, the same collection whose
            // Items DumpCollection turns into PresetItemAttributes.
            this.SelectedName = preset.Presets.SelectedName;
        }
        [System.Xml.Serialization.XmlAttribute]
        public bool IsEyeDropperVisible { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public string SelectedName { get; set; }

    }

    public class PresetItemAttributes : ItemAttributes
    {
        public PresetItemAttributes()
        {

        }

        /// <summary>
        /// Built for each preset entry by AddUIMItemAttributes; State is stored as the enum name
        /// produced by ToString.
        /// </summary>
        public PresetItemAttributes(AdCmdPreset presetItem)
        {
            this.Name = presetItem.Name;
            this.IsLastUsedPreset = presetItem.IsLastUsedPreset;
            this.IsNoPreset = presetItem.IsNoPreset;
            this.IsBuiltIn = presetItem.IsBuiltIn;
            this.IsSelectable = presetItem.IsSelectable;
            this.State = presetItem.State.ToString();
            this.ToolTip = presetItem.ToolTip;
        }
        [System.Xml.Serialization.XmlAttribute]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public bool IsLastUsedPreset { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public bool IsNoPreset { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public bool IsBuiltIn { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public bool IsSelectable { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public string State { get; set; }
        /// <summary>
        /// _ToolTip has no initializer, so a record made by the parameterless constructor reads
        /// null until ToolTip is assigned; after that the setter folds null and empty into "".
        /// </summary>
        string _ToolTip;
        [System.Xml.Serialization.XmlAttribute]
        public string ToolTip
        {
            get { return _ToolTip; }
            set { _ToolTip = (string.IsNullOrEmpty(value) ? "" : value); }
        }
    }


    public class UIMHeaderGroupAttributes : UIMComplexItemAttributes
    {
        public UIMHeaderGroupAttributes()
        {

        }

        public UIMHeaderGroupAttributes(UIMHeaderGroup headerGroup)
            : base(headerGroup)
        {
 
        }
    }

    public class UIMCommandControlGroupAttributes : UIMComplexItemAttributes
    {
        public UIMCommandControlGroupAttributes()
        {

        }

        public UIMCommandControlGroupAttributes(UIMCommandControlGroup commandControlGroup)
            : base(commandControlGroup)
        {

        }
    }
    public class UIMCustomizedItemAttributes : UIMComplexItemAttributes
    {
        public UIMCustomizedItemAttributes()
        {

        }
        public UIMCustomizedItemAttributes(UIMCustomizedItem customizedItem)
            : base(customizedItem)
        {

        }
    }
    public class UIMRvecAttributes : UIMEditorAttributes
    {
        public UIMRvecAttributes()
        {

        }

        /// <summary>
        /// HasFocus and Position are not set here. Position keeps its PropertyPanel default, and
        /// DumpCollection sets both only for the record it builds for the HUD window.
        /// </summary>
        public UIMRvecAttributes(UIMRvec rvec)
            : base(rvec)
        {
            this.IsActive = rvec.IsActive;
            this.IsFocusSelectionEnabled = rvec.IsFocusSelectionEnabled;
            this.IsEditorOpen = rvec.IsEditorOpen;
            this.IsValueDriven = rvec.IsValueDriven;
        }
        [System.Xml.Serialization.XmlAttribute]
        public bool IsActive { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public bool HasFocus { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public bool IsFocusSelectionEnabled { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public bool IsEditorOpen { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public bool IsValueDriven { get; set; }

        /// <summary>
        /// Defaults to the PropertyPanel name of RVECPosition; the setter stores any value
        /// unchanged, including null.
        /// </summary>
        string _Position = RVECPosition.PropertyPanel.ToString();
        [System.Xml.Serialization.XmlAttribute]
        public string Position 
        {
            get { return _Position; }
            set { _Position = value; } 
        }

        //Set default value skip on serialization
        public bool ShouldSerializeHasFocus()
        {
            // HasFocus is written only when true, so a false value leaves the attribute out of the
            // XML entirely.
            return this.HasFocus;
        }

    }

    public class UIMLabelAttributes : UIMItemAttributes
    {
        public UIMLabelAttributes()
        {
        }
        /// <summary>
        /// Labels derive from the base record directly and add no fields.
        /// </summary>
        public UIMLabelAttributes(UIMLabel label)
            : base(label)
        {
        }
    }
    public class UIMExpanderAttributes : UIMComplexItemAttributes
    {
        public UIMExpanderAttributes()
        {
        }
        /// <summary>
        /// Only the expander's own IsExpanded is copied, not the state of any expanders above it.
        /// </summary>
        public UIMExpanderAttributes(UIMExpander expander)
            : base(expander)
        {
            this.IsExpanded = expander.IsExpanded;
        }
        [System.Xml.Serialization.XmlAttribute]
        public bool IsExpanded { get; set; }
    }
    public class UIMContextMenuAttributes : UIMComplexItemAttributes
    {
        public UIMContextMenuAttributes()
        {
        }
        /// <summary>
        /// Context menus add nothing to the complex-item fields. Unnamed menus and their direct
        /// items never reach this constructor, because DumpCollection filters them out.
        /// </summary>
        public UIMContextMenuAttributes(UIMContextMenu contextMenu)
            : base(contextMenu)
        {
        }
    }
}

using System;
using System.Windows;

namespace Autodesk.UIModel
{
    [Class(Name = "UIMContextMenuItem")]
    public class UIMContextMenuItem : UIMComplexItem, ICheckableItem
    {
        public const string ENTER_COMMITS_COMMAND = "ENTER_COMMITS_COMMAND";
        public const string CM_DEFAULT_HELP = "CM_DEFAULT_HELP";
        public const string CM_LIBRARY_LOCATION = "CM_LIBRARY_LOCATION";
        public const string CM_DEFAULT_HIDE_PRESETS = "CM_DEFAULT_HIDE_PRESETS";
        public const string IsCheckedPropertyName = "IsChecked";

        /// <summary>
        /// Nullable to allow an indeterminate state. Setting it to null still notifies listeners
        /// but does not register a click.
        /// </summary>
        private bool? _IsChecked = false;
        /// <summary>
        /// Whether IsChecked should be saved to config or not, default = true
        /// </summary>
        public bool IsSavable { get; set; } = true;

        public string GroupId { get; set; } = String.Empty;
        public const string GlobalGroupName = "Global";
        public string CmdId { get; set; } = String.Empty;

        /// <summary>
        /// Whether ToolTip is enabled for this menu item, default = true
        /// </summary>
        public bool IsToolTipEnabled { get; set; } = true;

        /// <summary>
        /// Gets or sets whether context menu text supports shortcuts.
        /// </summary>
        public bool RecognizesAccessKey { get; set; } = true;

        public UIMContextMenuItem()
        {
            // Keeps the item visible even when it has no children.
            VisibleEvenNoChild = true;
        }

        public bool? IsChecked
        {
            get
            {
                return _IsChecked;
            }
            set
            {
                bool? newValue = value;

                if (newValue != _IsChecked)
                {
                    _IsChecked = newValue;

                    if (newValue.HasValue)
                    {
                        RegisterClick(true);
                    }

                    _NotifyPropertyChanged(IsCheckedPropertyName);
                }
            }
        }

        /// <summary>
        /// Whether the context menu is list-able, default = false
        /// </summary>
        public bool IsCheckable { get; set; }

        /// <summary>
        /// The image of this context menu item
        /// </summary>
        public Uri HeaderUri { get; set; }

        /// <summary>
        /// The text to be displayed to the right of the context menu item.
        /// </summary>
        public string InputGestureText { get; set; }
    }

    [Class(Name = "UIMSeparator")]
    public class UIMSeparator : UIMItem
    {
        public const string GLOBAL_SETTING_START = "GLOBAL_SETTING_START";
        public const string GLOBAL_SETTING_END = "GLOBAL_SETTING_END";

		public UIMSeparator()
        {
            Template = UITemplate.SeparatorHorizontal;
        }

        public bool HasHeader { get; set; }

        protected override SearchableContent BuildSearchContent()
        {
            // no content need to be searched in separator.
            return null;
        }
    }

    class UIMContextMenuItemSelector : System.Windows.Controls.ItemContainerTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, System.Windows.Controls.ItemsControl parentItemsControl)
        {
            // Returns null, and so falls back to default container generation, until the module's
            // resources are loaded.
            ResourceDictionary contextMenuItemResources = Module.ContextMenuItemResources;
            if(contextMenuItemResources == null)
            {
                return null;
            }

            UIMContextMenuItem menuItem = item as UIMContextMenuItem;
            // Items with children always use the submenu template; otherwise the template is
            // looked up by the item's runtime type.
            if(menuItem != null && menuItem.Items.Count > 0) 
            {
                return contextMenuItemResources["UIMContextMenuItem_SubMenu"] as DataTemplate;
            }
            return contextMenuItemResources[item.GetType()] as DataTemplate;
        }
    }
}

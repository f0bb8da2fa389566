/*
 * Records usage events from command panels. Each public method turns one user action into
 * key/value string pairs, and a private helper names the group (property panel, preset, context
 * menu or highlight-new) and fires the event on the panel. The pairs become a dictionary, and the
 * panel's command id is added as "ACommandName". Nothing is sent while the panel is null or not
 * fully initialized, and bad input is only written to Trace.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.UIModel.Util
{
    public class ADPUtil
    {
        #region ControlClick

        /// <summary>
        /// attrSource alternates keys and values, for example ("AKey", "v"); an odd count or an
        /// empty entry is traced and nothing is recorded.
        /// </summary>
        public static void PP_RecordControlClick(CmdPanel panel, params string[] attrSource)
        {
            _PP_PropertyPanel_ADP_Record(panel, null, attrSource);
        }

        #endregion

        #region BreadcrumbActivate

        public static void PP_RecordBreadcrumbActivate(CmdPanel panel, UIMBreadCrumb breadCrumb)
        {
            // Only a breadcrumb with an active item whose text is non-empty is recorded.
            if (breadCrumb != null && breadCrumb.ActiveItem != null && breadCrumb.ActiveItem.Text.Length > 0)
            {
                // The breadcrumb itself is passed as the event's item.
                _PP_PropertyPanel_ADP_Record(panel, breadCrumb, "ABreadcrumbActivatedItem", breadCrumb.ActiveItem.Text);
            }
        }

        #endregion

        #region Expander

        public static void PP_RecordExpander(CmdPanel panel, UIMExpander expander)
        {
            if (expander == null)
            {
                return;
            }

            // For Id "Layers" on an expanded expander this yields AExpanderNameClicked=Layers and
            // AIsExpanded=True; an empty Id makes the whole record fail and be traced.
            _PP_PropertyPanel_ADP_Record(panel, expander,
                "AExpanderNameClicked", expander.Id,
                "AIsExpanded", expander.IsExpanded.ToString());
        }

        #endregion

        #region ContextMenu

        public static void PP_RecordContextMenu(CmdPanel panel, UIMContextMenuItem cm)
        {
            if (cm == null)
            {
                return;
            }

            // Items that are not checkable, or whose IsChecked is null, count as plain clicks;
            // otherwise the new checked state picks Checked or Unchecked.
            if (!cm.IsCheckable || !cm.IsChecked.HasValue)
            {
                _PP_ContextMenu_ADP_Record(panel, "AContextMenuClicked", cm.Id);
            }
            else if (cm.IsChecked.Value)
            {
                _PP_ContextMenu_ADP_Record(panel, "AContextMenuChecked", cm.Id);
            }
            else
            {
                _PP_ContextMenu_ADP_Record(panel, "AContextMenuUnchecked", cm.Id);
            }
        }

        #endregion

        #region Preset

        public static void PP_Preset_RecordDeleted(CmdPanel panel)
        {
            _PP_Preset_ADP_Record(panel, "APresetDeleted", "True");
        }

        public static void PP_Preset_RecordRenamed(CmdPanel panel)
        {
            _PP_Preset_ADP_Record(panel, "APresetRenamed", "True");
        }

        public static void PP_Preset_RecordSorted(CmdPanel panel, string sortType)
        {
            _PP_Preset_ADP_Record(panel, "APresetSortType", sortType);
        }

        public static void PP_Preset_RecordDefaultSwitched(CmdPanel panel, string defaultPreset)
        {
            _PP_Preset_ADP_Record(panel, "ADefaultPresetSwitchedTo", defaultPreset);
        }

        public static void PP_Preset_RecordSelectedSwitched(CmdPanel panel, string selectedPreset)
        {
            _PP_Preset_ADP_Record(panel, "ASelectedPresetSwitchedTo", selectedPreset);
        }

        /// <summary>
        /// Bools are recorded through ToString as "True" or "False", and count 2 gives
        /// APresetCreatedCount=2.
        /// </summary>
        public static void PP_Preset_RecordCreated(CmdPanel panel, int count, bool useDefaultName)
        {
            _PP_Preset_ADP_Record(panel, 
                "APresetCreatedCount", count.ToString(),
                "APresetUseDefaultName", useDefaultName.ToString());
        }

        public static void PP_Preset_ActivatedBuiltInPresets(CmdPanel panel, string name, bool dirty)
        {
            // A dirty preset is marked with a leading star: "Default" becomes "*Default".
            _PP_Preset_ADP_Record(panel, "ActivatedBuiltInPresets", dirty ? "*" + name : name);
        }

        public static void PP_Preset_ShowBuiltInPresets(CmdPanel panel, bool state)
        {
            // Unlike the other flags, this one is recorded as ON or OFF.
            _PP_Preset_ADP_Record(panel, "ShowBuiltInPresets", state ? "ON" : "OFF");
        }

        public static void PP_Preset_RecordFileReadOnly(CmdPanel panel, bool persistable)
        {
            // The value is the inverse of persistable: true records "false".
            _PP_Preset_ADP_Record(panel, "APresetFileChangedToReadOnly", persistable ? "false" : "true");
        }
        #endregion

        #region HighlightNew
        public static void PP_HighlightNew_ItemClicked(CmdPanel panel,string itemId)
        {
            _PP_HighlightNew_ADP_Record(panel, "AHighlightNewClickDots",itemId);
        }
        #endregion
        /// <summary>
        /// The four wrappers differ only in the facet name and whether the clicked item is passed
        /// along.
        /// </summary>
        private static void _PP_Preset_ADP_Record(CmdPanel panel, params string[] attrSource)
        {
            _PP_ADP_Record(panel, null, "WPreset", _BuildAttributesAppendCmdName, attrSource);
        }

        private static void _PP_PropertyPanel_ADP_Record(CmdPanel panel, UIMItem item, params string[] attrSource)
        {
            _PP_ADP_Record(panel, item, "WPropertyPanel", _BuildAttributesAppendCmdName, attrSource);
        }

        private static void _PP_ContextMenu_ADP_Record(CmdPanel panel, params string[] attrSource)
        {
            _PP_ADP_Record(panel, null, "WContextMenu", _BuildAttributesAppendCmdName, attrSource);
        }
        private static void _PP_HighlightNew_ADP_Record(CmdPanel panel, params string[] attrSource)
        {
           _PP_ADP_Record(panel, null, "WHighlightNew", _BuildAttributesAppendCmdName, attrSource);
        }
        
        private static void _PP_ADP_Record(CmdPanel panel, UIMItem item, string facetName, Func<string[], CmdPanel, IDictionary<string, string>> attrBuilder, params string[] attrSource)
        {
            if (panel == null || !panel.IsDialogFullyInitialized)
            {
                return;
            }
            // attrBuilder runs inside the try, so its exceptions, like those from firing the
            // event, are written to Trace and the event is skipped.
            try
            {
                panel.fire_NotifyADPEvent(new UIMADPNotifyEventArgs(item, facetName, attrBuilder(attrSource, panel)));
            }
            catch (Exception e) //only log warning, ingore when parameter is invalid
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
        }

        private static IDictionary<string,string> _BuildAttributes(string[] attrSource)
        {
            // Three strings, for example, leave a key without a value and fail here.
            if (attrSource == null || attrSource.Length % 2 != 0)
            {
                throw new Exception("Invalid ADP parameters.");
            }
            Dictionary<string, string> atts = new Dictionary<string, string>(); 
            for (int i = 0; i < attrSource.Length;i=i + 2)
            {
                // A null or empty key or value fails too, and a repeated key makes Add throw.
                if (string.IsNullOrEmpty(attrSource[i]) || string.IsNullOrEmpty(attrSource[i + 1]))
                {
                    throw new Exception("Invalid ADP value.");
                }
                atts.Add(attrSource[i], attrSource[i + 1]);
            }
            return atts;
        }

        private static IDictionary<string, string> _BuildAttributesAppendCmdName(string[] attrSource, CmdPanel panel)
        {
            IDictionary<string, string> atts = _BuildAttributes(attrSource);
            if (panel != null)
            {
                UIMCmdPanel cmdPanel = panel.CmdPanelData;
                if (cmdPanel != null && !string.IsNullOrEmpty(cmdPanel.CommandId))
                {
                    // A caller-supplied ACommandName key collides here and drops the record; with
                    // no command id the key is left out.
                    atts.Add("ACommandName",cmdPanel.CommandId);
                }
            }
            return atts;
        }
    }
}

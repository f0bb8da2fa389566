using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.UIModel.Preset;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Class of UI model extension methods.
    /// </summary>
    public static class UIMItem_Extensions
    {
        #region Find

        /// <summary>
        /// Finds the specified ID from specified UIMComplexItem.
        /// In first level only.
        /// </summary>
        /// <param name="panel">The specified UIMComplexItem.</param>
        /// <param name="id">The id.</param>
        /// <returns>The found item or null</returns>
        public static UIMItem Find(this UIMComplexItem panel, string id)
        {
            if (panel == null)
            {
                return null;
            }

            // First attempt
            return panel.FindItem(x => string.Equals(x.Id, id));
        }

        /// <summary>
        /// Finds the specified ID from specified UIMCmdPanel.
        /// </summary>
        /// <param name="panel">The specified UIMCmdPanel.</param>
        /// <param name="id">The id.</param>
        /// <param name="includeToolbar">A boolean indicates whether find item in panel's tool bar.</param>
        /// <returns>The found item or null</returns>
        public static UIMItem Find(this UIMCmdPanel panel, string id, bool includeToolbar = true)
        {
            if (panel == null)
            {
                return null;
            }

            // First attempt - widgets
            UIMItem result = panel.FindItem(x => string.Equals(x.Id, id));

            // Second attempt - toolbar
            if (result == null && includeToolbar && panel.ToolBar != null)
            {
                // The toolbar search also goes through the first-level Find, so only the toolbar's
                // direct items are looked at.
                result = Find(panel.ToolBar, id);
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Find Presets in Panel and sort them by occurring order
        /// </summary>
        /// <param name="panel">Panel for querying preset items</param>
        /// <param name="presetItems">Preset items need to sort. The WriteThrough preset will be located after its source row 
        /// preset because its dependencies rule.
        /// </param>
        /// <returns>Sorted items</returns>
        public static IList<KeyValuePair<UIMItem, PresetDefinition>> FindSortedPresetDefinitions(this UIMCmdPanel panel, List<PresetItemInfo> presetItems)
        {
            // Scan the tree and figure out the order of these presets when they appear in the tree
            List<KeyValuePair<UIMItem, PresetDefinition>> ret = new();

            // The visiting queue has initial items listed.
            Queue<UIMItem> queue = new();

            // Visiting order cannot be changed.
            if (panel.HeaderGroup != null)
            {
                foreach (UIMItem item in panel.HeaderGroup.Items)
                {
                    queue.Enqueue(item);
                }
            }

            if (panel.ToolBar != null)
            {
                foreach (UIMItem item in panel.ToolBar.Items)
                {
                    queue.Enqueue(item);
                }
            }
            foreach (UIMItem item in panel.Items)
            {
                queue.Enqueue(item);
            }

            // Breadth first: every item of one level is visited before any child, so a shallow
            // preset comes ahead of a deeper one even when the deeper one sits in an earlier
            // branch.
            while (queue.Count > 0)
            {
                UIMItem item = queue.Dequeue();

                PresetDefinition pd = Preset.UIMPreset.GetDefinition(item);

                // A definition is only built once per item; after SetDefinition the next scan
                // finds it through GetDefinition and skips this branch.
                if (pd == null && item.InPreset)
                {
                    // CreatePresetDef must override from the derived class if the class 
                    // wants to customize its preset definition.
                    pd = item.CreatePresetDefinition();
                    if (pd != null)
                    {
                        // use CommandID as persistKey if PersistKey not set
                        if (string.IsNullOrEmpty(item.PersistKey))
                        {
                            pd.PersistKey = item.Id;
                        }
                        else
                        {
                            pd.PersistKey = item.PersistKey;
                        }

                        Preset.UIMPreset.SetDefinition(item, pd);
                    }
                }

                if (pd != null)
                {
                    ret.Add(new KeyValuePair<UIMItem, PresetDefinition>(item, pd));
                }

                // Not all UIMItems have a persistKey set. 
                // But a UIMItem with a persistKey but not having a valid PD will be created anyways.
                // UIMItem 1. implements a CreatePresetDefinition method to create the 
                //            concrete PresetDef derived class, if the PD is different 
                //            from the default created PresetDef base class.
                //         2. implements a concrete Preset.Read() method to read preset values.
                //         3. implements a concrete Preset.Write() method to write preset values.
                //         4. change presetDef.InPreset == true if participating in preset, default to false.
                //
                //  Extended UIMItem types :
                //      1. UIM2StateToggleButton
                //      2. UIM2StateToggleImageButton
                //

                UIMComplexItem complexItem = item as UIMComplexItem;
                if (complexItem != null)
                {
                    foreach (UIMItem uiItem in complexItem.Items)
                    {
                        queue.Enqueue(uiItem);
                    }
                }
            }


            //Sort the items according to applyEvenDisabled/applyEvenInvisible
            for (int i = presetItems.Count - 1; i >= 0; --i)
            {
                // If no found preset has this ItemId, FirstOrDefault gives a pair with a null
                // Value and the next line throws, so every entry in presetItems must name an item
                // reached by the scan.
                var topItem = ret.FirstOrDefault(x => x.Key.Id.Equals(presetItems[i].ItemId));
                topItem.Value.ApplyEvenDisabled = presetItems[i].ApplyEvenDisabled;
                topItem.Value.ApplyEvenInvisible = presetItems[i].ApplyEvenInvisible;

                // Push the writeThroughPreset heads to the top of it's source preset, 
                // because 
                //  1. source does not depends on write through
                //  2. source should be read first since source may impact writeThroughs.
                if (presetItems[i].AffectSequence)
                {
                    ret.Remove(topItem);
                    ret.Insert(0, topItem);
                }
            }

            return ret;
        }

        /// <summary>
        /// Findings the preset key.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <returns>Preset Key</returns>
        public static string FindPresetKey(this UIMCmdPanel panel)
        {
            PresetDefinition pd = Preset.UIMPreset.GetDefinition(panel);
            if (pd == null)
            {
                return null;
            }
            return pd.PersistKey;
        }

        #region UIMItem GetRoot

        /// <summary>
        /// Get the root UIMCmdPanel for current item.
        /// </summary>
        /// <param name="item">The current item.</param>
        /// <returns>Root UIMCmdPanel</returns>
        public static UIMCmdPanel GetRoot(this UIMItem item)
        {
            // Throws if item is null. Returns null when the topmost ancestor is not a UIMCmdPanel.
            while (item.Parent != null)
            {
                item = item.Parent;
            }
            return item as UIMCmdPanel;
        }

        #endregion

        #region UIMItem GetRootControl

        /// <summary>
        /// Get the root UI Control for current item.
        /// </summary>
        /// <param name="item">The current item.</param>
        /// <returns>Root UI Control.</returns>
        public static System.Windows.FrameworkElement GetRootControl(this UIMItem item)
        {
            UIMCmdPanel panel = UIMItem_Extensions.GetRoot(item);
            return panel == null ? null : panel.UI;
        }

        #endregion

        #region UIMItem GetParent

        /// <summary>
        /// Gets the nearest desired ancestor specified object in visual tree.
        /// </summary>
        /// <typeparam name="T">The type of UIMComplexItem</typeparam>
        /// <param name="item">The current item.</param>
        /// <returns>The nearest desired ancestor specified object</returns>
        public static T GetParent<T>(this UIMItem item)
            where T : UIMItem
        {
            // Starts from the parent, so the item itself is never returned even when it is a T.
            UIMComplexItem uiObject = item.Parent;

            while (uiObject != null)
            {
                if (uiObject is T)
                {
                    return (T)(UIMItem)uiObject;
                }

                uiObject = uiObject.Parent;
            }

            return default(T);
        }

        #endregion
    }
}

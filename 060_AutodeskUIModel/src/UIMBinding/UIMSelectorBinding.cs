/*
 * Keeps a UIMSelector and a persisted depot in step in both directions: _DoUpdate reads an "Items"
 * list of item and separator entries into the selector, and _DoUpdateSource writes the selection
 * and every item back under the same property names. Items the source no longer names are
 * collapsed, not removed, and separators are placed after the entry that precedes them in the
 * source, reusing a neighbouring separator rather than stacking two. For FileDropdownList
 * selectors, preview images are reused from a per-update cache keyed by file path, and paths with
 * no cached image are assigned later by an idle-priority DispatcherTimer.
 */
namespace Autodesk.UIModel.UIMBinding
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using System.Xml;
    using Autodesk.UIModel.Preset;
    using Autodesk.UIModel.Util;
    using System.Windows.Threading;

    public class UIMSelectorBinding : UIMItemBinding
    {

        /// <summary>
        /// Items whose FilePath is still to be assigned, mapped to that path; filled by
        /// _SetupFilePath, drained and cleared by the timer tick, and also cleared when the
        /// selector's items are rebuilt.
        /// </summary>
        private Dictionary<UIMSelectorItem, string> ItemToFilePathDict = new Dictionary<UIMSelectorItem, string>();

        /// <summary>
        /// Initializes a new instance of the UIMSelectorBinding class.
        /// </summary>
        public UIMSelectorBinding()
        {
        }

        /// <summary>
        /// Returns true on every path. Separator checking is switched off while entries are added
        /// or inserted, then switched back on near the end, so DetermineSeparatorsVisibility runs
        /// at most once per update.
        /// </summary>
        protected override bool _DoUpdate(IPersistDepot source, ResourceDictionary cmdRes)
        {
            UIMSelector selector = (UIMSelector)this.Item;

            //don't do separator checking once, and do it in the end of _DoUpdate once
            selector.CheckSeparatorsVisibility = false;

            // Every item and separator named by the source in this pass; afterwards, anything in
            // selector.Items whose Id matches none of these is collapsed.
            UIMItemCollection usedItems = new UIMItemCollection();

            bool separatorChecking = false;

            // Local to this call and filled only when the items are about to be cleared, from the
            // preview images of the outgoing items, so a recreated file item with the same path
            // gets its image back at once.
            Dictionary<string, ImageSource> filePathImageCache = new Dictionary<string, ImageSource>();
            //Reduce cache for selector
            if(UIMItemBindingUtil.BooleanFromString(source.GetProperty("DoReorder")) 
                || selector.SelectorOrderBehavior == UIMSelectorOrderBehavior.HonorCommand)
            {
                // The as-cast yields null for separators and other non-selector items;
                // _collectFilePreviewImage skips those.
                foreach(UIMItem item in selector.Items)
                {
                    _collectFilePreviewImage(item as UIMSelectorItem, filePathImageCache);
                }

                // Clearing happens when DoReorder is true or the selector honors command order, so
                // items are re-added in source order; pending paths are dropped because their
                // items are gone.
                selector.Items.Clear();
                this.ItemToFilePathDict.Clear();
            }

            bool needRefreshCollection = false;
            // Only an XmlNodePersistDepot source carries an item list; any other depot skips
            // straight to the selection step.
            XmlNodePersistDepot node = source as XmlNodePersistDepot;
            if (node != null)
            {
                XmlNodePersistDepot nodeItems = node.GetChild("Items") as XmlNodePersistDepot;
                if (nodeItems != null)
                {
                    XmlNodeList childNodes = nodeItems.GetChildren();
                    // Holds the last item or separator handled, so a separator is positioned after
                    // its predecessor in the source even when that item already sat at an earlier
                    // position.
                    UIMItem refItem = null; //used to insert separator item after this one.
                    for (int i = 0; i < childNodes.Count; i++)
                    {
                        XmlElement tempElement = childNodes[i] as XmlElement;
                        if (tempElement != null)
                        {
                            XmlNodePersistDepot tempNode = new XmlNodePersistDepot(tempElement);
                            if (UIMItemBindingUtil.BooleanFromString(tempNode.GetProperty("IsSeparator")))//separator.
                            {
                                // With no predecessor yet, the separator goes after the last item;
                                // on an empty list this gives -1, which equals Count - 1 and so
                                // takes the append branch. Example: Items [A, B, C] and the source
                                // lists A then a separator: index 0 is not last, neither A nor B
                                // is a separator, so the list becomes [A, sep, B, C].
                                int refItemIndex = refItem != null ? selector.Items.IndexOf(refItem) : selector.Items.Count - 1;
                                UIMSeparator separator = new UIMSeparator();

                                //if refItemIndex is the last of items, then just add it.
                                if (refItemIndex == selector.Items.Count - 1)
                                {
                                    //when selector.Items.Count == 0, inserting a separator will crash, so do a special here
                                    if (selector.Items.Count == 0 || !(selector.Items.Last() is UIMSeparator))
                                    {
                                        // Appended only when the list is empty or does not already
                                        // end in a separator.
                                        selector.Items.Add(separator);
                                        refItem = separator;
                                        //only add the used separator
                                        usedItems.Add(separator);
                                    }
                                    else if (selector.Items.Last() is UIMSeparator)
                                    {
                                        // A trailing separator already present is reused and
                                        // marked used, so two never stack at the end.
                                        refItem = selector.Items.Last();
                                        usedItems.Add(refItem);
                                    }
                                }
                                else
                                {
                                    //otherwise, insert this one after refItem, check: both item and refItem are not seperator.
                                    if (!(selector.Items[refItemIndex] is UIMSeparator) && !(selector.Items[refItemIndex + 1] is UIMSeparator))
                                    {
                                        // Inserting directly after refItem keeps the separator
                                        // next to its predecessor even when later items already
                                        // follow it.
                                        selector.Items.Insert(refItemIndex + 1, separator);
                                        refItem = separator;
                                        usedItems.Add(separator);
                                    }
                                    else
                                    {
                                        //if selector.Items[refItemIndex] is UIMSeparator, just use it.
                                        if (selector.Items[refItemIndex] is UIMSeparator)
                                        {
                                            // A separator already next to refItem is reused, on
                                            // either side, instead of adding a second one.
                                            refItem = selector.Items[refItemIndex];
                                            usedItems.Add(refItem);
                                        }
                                        else//or use selector.Items[refItemIndex+1]
                                        {
                                            refItem = selector.Items[refItemIndex + 1];
                                            usedItems.Add(refItem);
                                        }
                                    }
                                }
                                // Marks that separators changed, so visibility is recomputed once
                                // after the loop.
                                separatorChecking = true;

                            }
                            else
                            {
                                string itemId = XmlForbiddenCodec.Decode(tempNode.GetProperty("Id"));
                                // An invalid Id stops the whole loop, not just this entry; later
                                // entries are not applied, and any existing items they name end up
                                // collapsed since they are never marked used.
                                if(!UIMItemBindingUtil.IsValidProperty(itemId)) break;
                                // Looked up by Id; an unknown Id creates a new item, takes its UI
                                // metadata from cmdRes under the same Id, and is appended at the
                                // end.
                                UIMSelectorItem item = selector.Items[itemId] as UIMSelectorItem;
                                if (item == null)
                                {
                                    item = new UIMSelectorItem() { Id = itemId };
                                    _SetupUI(item, cmdRes);
                                    selector.Items.Add(item);
                                    // _SetupFilePath is on the left of || so it runs for every new
                                    // item even after the flag is already true.
                                    needRefreshCollection = _SetupFilePath(selector, item, filePathImageCache) || needRefreshCollection;
                                }

                                refItem = item;
                                usedItems.Add(item);

                                // body
                                string itemValue = XmlForbiddenCodec.Decode(tempNode.GetProperty("Value"));
                                // Text, visibility and enabled state are only overwritten when the
                                // source gives a valid value; missing properties keep the item's
                                // current values.
                                if(UIMItemBindingUtil.IsValidProperty(itemValue))
                                {
                                   item.Text = itemValue;
                                }

                                string itemIsVisible = tempNode.GetProperty("IsVisible");
                                if(UIMItemBindingUtil.IsValidProperty(itemIsVisible))
                                {
                                    item.Visibility = UIMItemBindingUtil.BooleanFromString(itemIsVisible) ? Visibility.Visible : Visibility.Collapsed;
                                }

                                string itemIsEnabled = tempNode.GetProperty("IsEnabled");
                                if(UIMItemBindingUtil.IsValidProperty(itemIsEnabled))
                                {
                                    item.IsEnabled = UIMItemBindingUtil.BooleanFromString(itemIsEnabled);
                                }
                            }
                        }
                    }

                    //go through every item, hide the ones there're not there any more.
                    foreach (UIMItem item in selector.Items)
                    {
                        if (usedItems.FirstOrDefault(it => (it.Id == item.Id)) == null)
                        {
                            item.Visibility = Visibility.Collapsed;
                        }
                    }
                    //for selector, we don't remove any item, just collapse them.
                }
            }

            // An empty or missing id clears the selection; otherwise the index comes from the
            // first item with a matching Id.
            string selectedItemId = XmlForbiddenCodec.Decode(source.GetProperty("SelectedItemId"));
            if (string.IsNullOrEmpty(selectedItemId))
            {
                selector.SelectedIndex = -1;
            }
            else
            {
                UIMItem keyValuePair = selector.Items.FirstOrDefault(x => x.Id == selectedItemId);
                int index = selector.Items.IndexOf(keyValuePair);
                selector.SelectedIndex = index;
            }
 
            // Re-enabled before the single separator pass below.
            selector.CheckSeparatorsVisibility = true;

            if (separatorChecking)
            {
                selector.DetermineSeparatorsVisibility();
            }
            if (needRefreshCollection == true)
            {
                // Refreshed only when a file dropdown item was set up during this update.
                selector.GetCollectionView().Refresh();
            }

            if (this.ItemToFilePathDict.Count > 0)
            {
                // Starts or restarts the delayed assignment of queued file paths.
                DealySetFilePath();
            }

            return true;
        }

        /// <summary>
        /// Writes the inverse of _DoUpdate: the selected Id, then one Item child per entry,
        /// collapsed items and separators included, with Ids and text encoded to match the Decode
        /// calls on read.
        /// </summary>
        protected override void _DoUpdateSource(IPersistDepot source)
        {
            UIMSelector selector = (UIMSelector)this.Item;
            UIMItem selectedItem = selector.SelectedItem;
            source.SetProperty("SelectedItemId", selectedItem == null ? String.Empty : XmlForbiddenCodec.Encode(selectedItem.Id));

            // Add all the selectors.
            IPersistDepot childrenDepot = source.CreateChild("Items");

            if (childrenDepot != null)
            {
                foreach (UIMItem item in selector.Items)
                {
                    IPersistDepot child = childrenDepot.CreateChild("Item");

                    if (child != null)
                    {
                        child.SetProperty("Id", XmlForbiddenCodec.Encode(item.Id));
                        child.SetProperty("Value", XmlForbiddenCodec.Encode(item.Text));
                        // Lets _DoUpdate recreate separators at the same positions when this data
                        // is read back.
                        child.SetProperty("IsSeparator", UIMItemBindingUtil.BooleanToString(item is UIMSeparator));
                        child.SetProperty("IsVisible", UIMItemBindingUtil.BooleanToString(item.Visibility==Visibility.Visible));
                        child.SetProperty("IsEnabled", UIMItemBindingUtil.BooleanToString(item.IsEnabled));
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when there are no resources or no UIMItemMeta stored under the item's Id;
        /// _DoUpdate ignores the result.
        /// </summary>
        private bool _SetupUI(UIMSelectorItem item, ResourceDictionary cmdRes)
        {
            if (cmdRes == null)
            {
                return false;
            }

            UIMItemMeta meta = cmdRes[item.Id] as UIMItemMeta;
            if (meta == null)
            {
                return false;
            }
            item.SetupUI(meta);

            return true;
        }
        /// <summary>
        /// Collect the FilePath -> PreviewImage dictionary.
        /// </summary>
        private IDictionary<string, ImageSource> _collectFilePreviewImage(UIMSelectorItem item, IDictionary<string, ImageSource> filePathToImageDict)
        {
            ImageSource image = item?.PreivewImageSource;
            if (image != null && item.FilePath != null)
            {
                filePathToImageDict.Add(item.FilePath, image);
            }
            return filePathToImageDict;
        }

        /// <summary>
        /// Add time ticker to preview image.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer DelayPreviewImageTimer { get; set; }
        /// <summary>
        /// Control the show image in the control Item
        /// </summary>
        private void DealySetFilePath()
        {
            // Created lazily on first use; Stop then Start restarts the 500 ms interval, so
            // several updates in quick succession lead to one tick.
            if(DelayPreviewImageTimer == null)
            {
                SetTimer();
            }
            DelayPreviewImageTimer.Stop();
            DelayPreviewImageTimer.Start();
        }
        /// <summary>
        /// //Create now Timer
        /// </summary>
        private void SetTimer()
        {
            // ApplicationIdle priority delays the tick until the dispatcher has no higher-priority
            // work pending.
            DelayPreviewImageTimer = new DispatcherTimer(DispatcherPriority.ApplicationIdle);
            DelayPreviewImageTimer.Tick += DelayPreviewImageTimer_Tick;
            DelayPreviewImageTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
        }

        /// <summary>
        /// Excute preview Image update.
        /// </summary>
        private void DelayPreviewImageTimer_Tick(object sender, EventArgs e)
        {
            if(DelayPreviewImageTimer != null)
            {
                // Stopped first so the timer fires only once per restart.
                DelayPreviewImageTimer.Stop();
            }
            foreach(UIMSelectorItem item in this.ItemToFilePathDict.Keys)
            {
                string filePath = this.ItemToFilePathDict[item];
                if (item != null)
                {
                    item.FilePath = filePath;
                }
            }
            // Emptied after assignment so the next tick does not reapply the same paths.
            this.ItemToFilePathDict.Clear();
        }

        /// <summary>
        /// For a file dropdown list, setup the item.FilePath with or without cache.
        /// </summary>
        private bool _SetupFilePath(UIMSelector selector, UIMSelectorItem item, IDictionary<string, ImageSource> filePathToImageDict)
        {
            // Only FileDropdownList selectors take this path; the item's Id is used as its file
            // path. A cached image is applied at once, otherwise the path is queued for the timer;
            // either way it returns true so the collection view is refreshed.
            if (selector != null && selector.ViewType == UIMSelectorViewType.FileDropdownList)
            {
                string path = item.Id;
                ImageSource data = null;
                if (filePathToImageDict.ContainsKey(path))
                {
                    data = filePathToImageDict[path];
                    item.SetFilePathAndPreviewImage(path, data);
                }
                else
                {
                    this.ItemToFilePathDict.Add(item, path);
                }
                

                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Registers UIMSelector as the item type through the base constructor; each call to
    /// _CreateBinding returns a fresh binding.
    /// </summary>
    internal class UIMSelectorBindingFactory : UIMItemBindingFactory
    {
        public UIMSelectorBindingFactory()
            : base(typeof(UIMSelector))
        {
        }

        protected override UIMItemBinding _CreateBinding(UIMItem item)
        {
            return new UIMSelectorBinding();
        }
    }
}

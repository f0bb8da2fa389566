/*
 * Models a container item whose child list drives its own state. A CollectionChanged handler
 * reparents added and removed children and swaps static-resource placeholders for their source
 * items. It then recomputes separator visibility, the container's calculated visibility, its error
 * state and its highlight flag. The UIMItem property setters call these same recompute methods on
 * the parent, so a change in a child bubbles up through every ancestor. Tree-wide operations
 * (find, for-each, UI update, clone, search content) walk the children depth first.
 */
using Autodesk.UIModel.Util;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Markup;

namespace Autodesk.UIModel
{
    [Class(Name = "UIMComplexItem")]
    [ContentProperty("Items")]
    public class UIMComplexItem : UIMItem
    {
        /// <summary>
        /// When true, the container stays calculated-visible even with no visible children.
        /// </summary>
        private bool _VisibleEvenNoChild = false;
        protected UIMItemCollection _Items = new UIMItemCollection();

        /// <summary>
        /// Constructor
        /// </summary>
        public UIMComplexItem()
        {
            // The handler keeps each child's Parent and the derived container state in sync with
            // Items.
            _Items.CollectionChanged += _Items_CollectionChanged;
            // An empty container starts collapsed: Visibility reports Collapsed until a visible
            // child is added or VisibleEvenNoChild is set.
            _CalculatedVisibility = false;
        }
        protected override void DisposeManagedResources()
        {
            // Unsubscribing first means any later change to the list no longer runs the handler on
            // a disposed container.
            _Items.CollectionChanged -= _Items_CollectionChanged;

            foreach (var x in _Items)
            {
                x.Dispose();
            }
            base.DisposeManagedResources();
        }

        private void _Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            bool bDirty = false;
            if (e.NewItems != null)
            {
                // Every added child gets this container as Parent, which is how child property
                // setters reach back up to recompute the container.
                foreach (UIMItem x in e.NewItems)
                {
                    x.Parent = this;

                    // Replace UIMStaticResource with source UIMSlider
                    UIMStaticResource sr = x as UIMStaticResource;
                    if (sr != null)
                    {
                        UIMItem staticItem = sr.SourceItem;
                        // The index is -1 if the placeholder is no longer in the list; in that
                        // case no replacement is made.
                        int index = Items.IndexOf(sr);
                        if (index != -1 && staticItem != null)
                        {
                            // Assigning through the indexer raises a nested Replace notification.
                            // That pass sets the source item's Parent to this container and clears
                            // the placeholder's Parent.
                            Items[index] = staticItem;
                        }
                    }
                }
                bDirty = true;
            }
            if (e.OldItems != null)
            {
                foreach (UIMItem x in e.OldItems)
                {
                    x.Parent = null;
                }
                bDirty = true;
            }
            if (bDirty)
            {
                _UpdateCalculatedVisibility();
            }
        }

        /// <summary>
        /// Recomputes derived state in a fixed order: separators first, because hiding or showing
        /// them changes which children count as visible. If the container's effective visibility
        /// changes, the IsCalculatedVisibile setter calls the parent's recompute in turn.
        /// </summary>
        internal void _UpdateCalculatedVisibility()
        {
            DetermineSeparatorsVisibility();

            if (_VisibleEvenNoChild)
            {
                IsCalculatedVisibile = true;
            }
            else
            {
                if (_Items.Count == 0)
                {
                    IsCalculatedVisibile = false;
                }
                else
                {
                    // A non-empty container is visible only if at least one child is effectively
                    // visible. For example, three children that are all collapsed leave the
                    // container collapsed.
                    IsCalculatedVisibile = _Items.Any(x => x.Visibility == Visibility.Visible);
                }
            }

            _UpdateErroState();
            _UpdateCalculatedHighlightNew();
        }

        /// <summary>
        /// Only when true does the container derive its own HighlightNew from its children;
        /// otherwise its value is left untouched.
        /// </summary>
        public bool CalculateHighlightNew { get; set; } = false;

        internal void _UpdateCalculatedHighlightNew()
        {
            if (CalculateHighlightNew)
            {
                // Only visible children count, so a highlighted but hidden child does not
                // highlight its container.
                if (_Items.Any(x => x.Visibility == Visibility.Visible && x.HighlightNew == Visibility.Visible))
                {
                    HighlightNew = Visibility.Visible;
                }
                else
                {
                    HighlightNew = Visibility.Collapsed;
                }
            }
        }

        internal void _UpdateErroState()
        {
            // Any visible child in Warning or Error makes the container Error, so a warning is
            // reported upward as an error. Hidden children are ignored. A change here bubbles
            // further up through the ErrorState setter.
            bool hadErrbool = _Items.Any(x => x.Visibility == Visibility.Visible && x.GetErrorState() != UIMErrorState.Normal);
            ErrorState = hadErrbool ? UIMErrorState.Error : UIMErrorState.Normal;
        }

        /// <summary>
        /// Acts both as an on/off switch and as a re-entrancy guard. It is false until PostCreated
        /// turns it on.
        /// </summary>
        public bool CheckSeparatorsVisibility { get; set; }
        /// <summary>
        /// Separator item separate its visible sibling objects.
        /// </summary>
        public void DetermineSeparatorsVisibility()
        {
            if (!CheckSeparatorsVisibility)
                return;
            // Setting a separator's Visibility calls back into _UpdateCalculatedVisibility on this
            // container. Clearing the flag makes that nested call skip this pass instead of
            // recursing.
            CheckSeparatorsVisibility = false;

            bool bHaveVisibleItem = false;
            for (int i = 0; i < Items.Count; i++)
            {
                UIMSeparator separator = Items[i] as UIMSeparator;
                if (separator != null)
                {
                    if (bHaveVisibleItem)
                    {
                        int j;
                        for (j = i + 1; j < Items.Count; j++)
                        {
                            UIMSeparator separator2 = Items[j] as UIMSeparator;
                            if (separator2 != null)
                            {
                                separator2.Visibility = Visibility.Collapsed;
                            }
                            else if (Items[j].Visibility == Visibility.Visible)
                            {
                                separator.Visibility = Visibility.Visible;
                                // The loop's i++ then resumes just past the visible item. The
                                // separators between i and j were already collapsed.
                                i = j;
                                break;
                            }
                        }
                        // No visible item follows, so this separator trails the list. Every later
                        // separator was already collapsed, so the scan can stop.
                        if (j >= Items.Count)
                        {
                            separator.Visibility = Visibility.Collapsed;
                            break;
                        }
                    }
                    else
                    {
                        // A separator that comes before any visible item is always hidden.
                        separator.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    if (Items[i].Visibility == Visibility.Visible)
                        bHaveVisibleItem = true;
                }
            }
            CheckSeparatorsVisibility = true;
        }

        /// <summary>
        /// Children items
        /// </summary>
        public UIMItemCollection Items
        {
            get
            {
                return _Items;
            }
        }

        public bool VisibleEvenNoChild
        {
            get
            {
                return _VisibleEvenNoChild;
            }
            set
            {
                if (_VisibleEvenNoChild != value)
                {
                    _VisibleEvenNoChild = value;
                    // Only a real change triggers a recompute, which may flip the container's
                    // visibility and propagate to ancestors.
                    _UpdateCalculatedVisibility();
                }
            }
        }

        public override void PostCreated()
        {
            // Turns separator handling on once the item is created and runs it once. Later
            // collection changes rerun it through _UpdateCalculatedVisibility.
            CheckSeparatorsVisibility = true;
            DetermineSeparatorsVisibility();
        }

        public override void UpdateUI()
        {
            // The container notifies only when visible and identified. Children are handled
            // separately below.
            if( Visibility == Visibility.Visible && !string.IsNullOrEmpty(Id) ) 
            {
                base.UpdateUI();
            }

            foreach (var item in _Items)
            {
                // Each child recurses through its own UpdateUI override. A nested container that
                // is hidden or has no Id is skipped together with all its descendants.
                if (item.Visibility == Visibility.Visible && !string.IsNullOrEmpty( item.Id ))
                {
                    item.UpdateUI();
                }
            }
        }

        public virtual List<UIMItem> GetAditionlItemsForHighlightUpdate()
        {
            // Returns no extra items by default; subclasses can return more.
            return null;
        }

        public override UIMItem FindItem(Func<UIMItem, bool> predicate)
        {
            // Searches pre-order: the container itself (via the base predicate check) first, then
            // each child subtree in list order. The first match wins.
            UIMItem item = base.FindItem(predicate);
            if (item != null)
                return item;

            foreach (var x in _Items)
            {
                UIMItem y = x.FindItem(predicate);
                if (y != null)
                    return y;
            }
            return null;
        }

        public override void ForEach(Action<UIMItem> action)
        {
            // The base visits this item and its context menu before the children are visited depth
            // first.
            base.ForEach(action);

            foreach (var x in _Items)
            {
                x.ForEach(action);
            }
        }
        /// <summary>
        /// Auto generated code. Please see base class's comment
        /// </summary>
        public override UIMItem CopyConstructor()
        {
            return new UIMComplexItem();
        }
        /// <summary>
        /// Auto generated code. Please see base class's comment
        /// </summary>
        public override void CopyValues(ref UIMItem newItem)
        {
            // Children are deep-copied through Clone, which marks each copy IsDynamic. Adding them
            // to the new container's Items runs its handler, so each copy gets the new container
            // as Parent.
            base.CopyValues(ref newItem);
            UIMComplexItem newItem1 = newItem as UIMComplexItem;
            if (newItem1 != null)
            {
                foreach (UIMItem item in _Items)
                {
                    newItem1.Items.Add(item.Clone() as UIMItem);
                }
            }
        }

        protected override SearchableContent BuildSearchContent()
        {
            var selfContent = base.BuildSearchContent();

            foreach (var item in _Items)
            {
                var container = item as ISearchContentProvider;
                // Only visible children that provide search content contribute. A child's
                // SearchContent is null when it is not searchable.
                if (container != null && item.Visibility == Visibility.Visible)
                {
                    var subContent = container.SearchContent;
                    if (subContent != null)
                    {
                        selfContent.contents = selfContent.contents.Concat(subContent.contents).ToList();
                    }
                }
            }

            return selfContent;
        }

        public virtual string[] GetExtraInfo(UIMItem child)
        {
            // Returns an empty array by default, so callers get no extra info for any child unless
            // a subclass overrides this.
            return new string[0];
        }
    }
}

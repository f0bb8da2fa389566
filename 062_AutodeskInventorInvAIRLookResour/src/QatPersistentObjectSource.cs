/*
 * Maps quick access toolbar items to and from string cookies, keeping per-ribbon collections of
 * items and separators keyed by ribbon name. A handler on the toolbar's item-added event records a
 * "Tab=…/Panel=…/Item=…" cookie for each added item, and GetCookieForObject returns that cookie
 * before any other. GetObjectFromCookie looks first in the current ribbon's stored items, then
 * parses the cookie, reflows the named panel on the ribbon whose Id equals CurrentRibbon, and
 * searches that panel's nested items. Separators are captured only for ribbons flagged through
 * CheckForSeparators. CurrentRibbon must be set before Add(item) or cookie lookups can find
 * anything.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Autodesk.Internal.Windows;
using Autodesk.Ribbon;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;
using Autodesk.Windows.ToolBars;

namespace Autodesk.Inventor.InvAIRLookResources
{
	public class QatPersistentObjectSource : IPersistentObjectSource
	{
		/// <summary>
		/// Stored non-separator items per ribbon name; entries are created lazily by GetItems and
		/// never removed except by Clear.
		/// </summary>
		private Dictionary<string, RibbonItemCollection> mItems = new Dictionary<string, RibbonItemCollection>();

		/// <summary>
		/// Stored separators per ribbon name, created lazily by GetSeparators and dropped per
		/// ribbon by RemoveCheckForSeparators.
		/// </summary>
		private Dictionary<string, RibbonItemCollection> mSeparators = new Dictionary<string, RibbonItemCollection>();

		/// <summary>
		/// Ribbon names flagged for separator capture; being a list, a name added twice needs two
		/// RemoveCheckForSeparators calls before MustCheckForSeparators returns false.
		/// </summary>
		private List<string> mCheckForSeparatorItems = new List<string>();

		private string mRibbonName = string.Empty;

		/// <summary>
		/// Cookie per toolbar item, filled by the item-added handler and by GetObjectFromCookie,
		/// and consulted first by GetCookieForObject.
		/// </summary>
		private Dictionary<RibbonItem, string> mQatItemCookies = new Dictionary<RibbonItem, string>();

		public QatPersistentObjectSource()
		{
			// The event is static on ComponentManager, so the handler sees items added to the
			// toolbar anywhere, not only those for CurrentRibbon.
			ComponentManager.ItemAddedToQuickAccessToolBar += new EventHandler<RibbonItemAddedToQuickAccessToolBarEventArgs>(OnItemAddedToQuickAccessToolBar);
		}

		/// <summary>
		/// A cookie is recorded only when the tab, the panel source and the item are all present
		/// with non-empty ids; tab "T", panel "P" and item "I" give "Tab=T/Panel=P/Item=I". A later
		/// add of the same item overwrites its earlier cookie.
		/// </summary>
		private void OnItemAddedToQuickAccessToolBar(object? sender, RibbonItemAddedToQuickAccessToolBarEventArgs args)
		{
			if (args != null && args.Item != null)
			{
				if (args.Panel != null && args.Panel.Source != null && args.Tab != null)
				{
					string tabId = args.Tab.Id;
					string panelId = args.Panel.Source.Id;
					string itemId = args.Item.Id;
					if (!string.IsNullOrEmpty(tabId) && !string.IsNullOrEmpty(panelId) && !string.IsNullOrEmpty(itemId))
					{
						string validCookie = $"Tab={tabId}/Panel={panelId}/Item={itemId}";
						mQatItemCookies[args.Item] = validCookie;
					}
				}
			}
		}

		/// <summary>
		/// The name chooses the collection used by Add(item), GetObjectFromCookie and
		/// GetCookieForObject, and the ribbon control matched by Id in the panel searches.
		/// </summary>
		public string CurrentRibbon
		{
			get
			{
				return mRibbonName;
			}
			set
			{
				if (mRibbonName != value)
				{
					mRibbonName = value;
				}
			}
		}

		/// <summary>
		/// Clears every store, including cookies learned from events, but leaves CurrentRibbon as
		/// it was.
		/// </summary>
		public void Clear()
		{
			mItems.Clear();
			mSeparators.Clear();
			mCheckForSeparatorItems.Clear();
			mQatItemCookies.Clear();
		}

		public bool MustCheckForSeparators(string ribbonName)
		{
			// An empty name throws ArgumentNullException as well as a null one; the same rule
			// holds for the other methods taking ribbonName.
			if (string.IsNullOrEmpty(ribbonName))
			{
				throw new ArgumentNullException("ribbonName");
			}
			return mCheckForSeparatorItems.Contains(ribbonName);
		}

		public void CheckForSeparators(string ribbonName)
		{
			if (string.IsNullOrEmpty(ribbonName))
			{
				throw new ArgumentNullException("ribbonName");
			}
			mCheckForSeparatorItems.Add(ribbonName);
		}

		public void RemoveCheckForSeparators(string ribbonName)
		{
			if (string.IsNullOrEmpty(ribbonName))
			{
				throw new ArgumentNullException("ribbonName");
			}
			mCheckForSeparatorItems.Remove(ribbonName);
			mSeparators.Remove(ribbonName);
		}

		/// <summary>
		/// Copies any separators in the toolbar's items that are not yet held into this ribbon's
		/// separator collection; does nothing unless the ribbon is flagged, and ignores
		/// non-separator items.
		/// </summary>
		public void AddSeparators(QuickAccessToolBarSource qat, string ribbonName)
		{
			if (MustCheckForSeparators(ribbonName))
			{
				RibbonItemCollection separatorItems = GetSeparators(ribbonName);
				foreach (RibbonItem item in (Collection<RibbonItem>)(object)qat.Items)
				{
					if (item is RibbonSeparator && separatorItems.Contains(item) == false)
					{
						separatorItems.Add(item);
					}
				}
			}
		}

		public void Remove(string ribbonName, RibbonItem item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			if (string.IsNullOrEmpty(ribbonName))
			{
				throw new ArgumentNullException("ribbonName");
			}
			// Separators and other items live in separate collections, so the item's type decides
			// which one is changed.
			if (item is RibbonSeparator)
			{
				Collection<RibbonItem> collection = GetSeparators(ribbonName);
				collection.Remove(item);
			}
			else
			{
				Collection<RibbonItem> collection = GetItems(ribbonName);
				collection.Remove(item);
			}
		}

		public void Add(string ribbonName, RibbonItem item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			if (string.IsNullOrEmpty(ribbonName))
			{
				throw new ArgumentNullException("ribbonName");
			}
			// No duplicate check is made, so adding the same item twice stores it twice.
			if (item is RibbonSeparator)
			{
				Collection<RibbonItem> collection = GetSeparators(ribbonName);
				collection.Add(item);
			}
			else
			{
				Collection<RibbonItem> collection = GetItems(ribbonName);
				collection.Add(item);
			}
		}

		public void Add(RibbonItem item)
		{
			if (string.IsNullOrEmpty(CurrentRibbon))
			{
				throw new InvalidOperationException("CurrentRibbon is null or empty.");
			}
			Add(CurrentRibbon, item);
		}

		/// <summary>
		/// Searches only the non-separator collection and puts newItem at the same index, so the
		/// toolbar order is kept; a separator passed as oldItem is not found there and throws.
		/// </summary>
		public void Replace(string ribbonName, RibbonItem oldItem, RibbonItem newItem)
		{
			if (oldItem == null)
			{
				throw new ArgumentNullException("oldItem");
			}
			if (newItem == null)
			{
				throw new ArgumentNullException("newItem");
			}
			if (string.IsNullOrEmpty(ribbonName))
			{
				throw new ArgumentNullException("ribbonName");
			}
			Collection<RibbonItem> collection = GetItems(ribbonName);
			int index = collection.IndexOf(oldItem);
			if (index < 0)
			{
				throw new InvalidOperationException("oldItem not found.");
			}
			collection[index] = newItem;
		}

		/// <summary>
		/// Returns null for a null or empty name; otherwise returns the stored collection, creating
		/// and storing an empty one on first use so later changes to it persist.
		/// </summary>
		public RibbonItemCollection GetItems(string ribbonName)
		{
			RibbonItemCollection ribbonItemCollection;
			if (string.IsNullOrEmpty(ribbonName))
			{
				ribbonItemCollection = null;
			}
			else
			{
				RibbonItemCollection ribbonItemCollection2 = null;
				mItems.TryGetValue(ribbonName, out ribbonItemCollection2);
				if (ribbonItemCollection2 == null)
				{
					ribbonItemCollection2 = new RibbonItemCollection();
					mItems.Add(ribbonName, ribbonItemCollection2);
				}
				ribbonItemCollection = ribbonItemCollection2;
			}
			return ribbonItemCollection;
		}

		public RibbonItemCollection GetSeparators(string ribbonName)
		{
			RibbonItemCollection ribbonItemCollection;
			if (string.IsNullOrEmpty(ribbonName))
			{
				ribbonItemCollection = null;
			}
			else
			{
				RibbonItemCollection ribbonItemCollection2 = null;
				mSeparators.TryGetValue(ribbonName, out ribbonItemCollection2);
				if (ribbonItemCollection2 == null)
				{
					ribbonItemCollection2 = new RibbonItemCollection();
					mSeparators.Add(ribbonName, ribbonItemCollection2);
				}
				ribbonItemCollection = ribbonItemCollection2;
			}
			return ribbonItemCollection;
		}

		public object GetObjectFromCookie(string cookie)
		{
			// First pass: an item already stored for the current ribbon whose own Cookie property
			// equals the string.
			RibbonItemCollection items = GetItems(CurrentRibbon);
			if (items != null)
			{
				foreach (RibbonItem item in (Collection<RibbonItem>)(object)items)
				{
					if (item.Cookie == cookie)
					{
						return item;
					}
				}
			}
			string tabId = string.Empty;
			string panelId = string.Empty;
			string itemId = string.Empty;
			// ParseQATCookie fills the ids passed by reference; a cookie without a tab or panel id
			// yields null here.
			InvFlowRibbonControl.ParseQATCookie(cookie, ref tabId, ref panelId, ref itemId);
			if (string.IsNullOrEmpty(tabId) || string.IsNullOrEmpty(panelId))
			{
				return null;
			}
			// The panel is reflowed before the item id is checked, so a cookie naming only a tab
			// and panel still triggers the reflow and then returns null.
			ReflowRibbonPanel(tabId, panelId);
			if (string.IsNullOrEmpty(itemId))
			{
				return null;
			}
			// Only a RibbonItem result is returned, and its cookie is stored only when none is
			// known, so a cookie recorded by the item-added handler wins.
			object result = FindItemInExpandableParents(tabId, panelId, itemId);
			if (result != null)
			{
				RibbonItem item2 = result as RibbonItem;
				if (item2 != null)
				{
					if (!mQatItemCookies.ContainsKey(item2))
					{
						mQatItemCookies[item2] = cookie;
					}
					return result;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns from the first ribbon whose Id matches CurrentRibbon and that holds the tab and
		/// panel, even when the item is not found there, so later matching ribbons are not
		/// searched.
		/// </summary>
		private object? FindItemInExpandableParents(string tabId, string panelId, string itemId)
		{
			foreach (InvFlowRibbonControl ribbonControl in FlowRibbonControl.Ribbons())
			{
				if (ribbonControl != null && string.Equals(ribbonControl.Id, mRibbonName))
				{
					RibbonTab tab = ribbonControl.FindRibbonTabById(tabId);
					if (tab != null)
					{
						RibbonPanel panel = tab.FindPanel(panelId);
						if (panel != null)
						{
							object? foundItem = SearchItemsRecursively(panel.Source.Items, itemId);
							IFlowRibbonExpandedCommandItem commandItem = foundItem as IFlowRibbonExpandedCommandItem;
							// A command item found without an expanded item gets one built from
							// it, and that expanded item is returned instead of the command item.
							if (commandItem != null && commandItem.ExpandedItem == null)
							{
								CreateExpandedItemForCommandItem(commandItem, panel.Source.Items);
								return commandItem.ExpandedItem;
							}
							return foundItem;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Reuses a FlowRibbonButton with the same Id from the panel when one exists, otherwise
		/// creates one, then copies the command item's id, images, visibility, enabled state, text,
		/// tooltip, size and highlight onto it.
		/// </summary>
		private void CreateExpandedItemForCommandItem(IFlowRibbonExpandedCommandItem cmdItem, RibbonItemCollection panelItems)
		{
			if (cmdItem == null)
			{
				return;
			}
			RibbonCommandItem commandItem = cmdItem as RibbonCommandItem;
			if (commandItem == null)
			{
				return;
			}
			FlowRibbonButton? flowButton = FindExistingItem(panelItems, ((RibbonItem)commandItem).Id) as FlowRibbonButton;
			FlowRibbonButton expandedButton;
			if (flowButton != null)
			{
				expandedButton = flowButton;
			}
			else
			{
				expandedButton = new FlowRibbonButton();
			}
			cmdItem.ExpandedItem = (RibbonItem)(object)expandedButton;
			((RibbonItem)expandedButton).Id = ((RibbonItem)commandItem).Id;
			((RibbonItem)expandedButton).Image = ((RibbonItem)commandItem).Image;
			((RibbonItem)expandedButton).LargeImage = ((RibbonItem)commandItem).LargeImage;
			((RibbonItem)expandedButton).IsVisible = ((RibbonItem)commandItem).IsVisible;
			((RibbonItem)expandedButton).IsEnabled = ((RibbonItem)commandItem).IsEnabled;
			((RibbonItem)expandedButton).Text = ((RibbonItem)commandItem).Text;
			((RibbonItem)expandedButton).ShowImage = ((RibbonItem)commandItem).ShowImage;
			((RibbonItem)expandedButton).ToolTip = ((RibbonItem)commandItem).ToolTip;
			((RibbonItem)expandedButton).Size = ((RibbonItem)commandItem).Size;
			((RibbonItem)expandedButton).ShowText = ((RibbonItem)commandItem).ShowText;
			((RibbonItem)expandedButton).Highlight = ((RibbonItem)commandItem).Highlight;
			// Standard size gives a horizontal button; every other size gives a vertical one.
			expandedButton.Orientation = ((((RibbonItem)expandedButton).Size == RibbonItemSize.Standard) ? Orientation.Horizontal : Orientation.Vertical);
			((IFlowRibbonExpandedCommandItem)(object)expandedButton).ParentItem = cmdItem.ParentItem;
		}

		/// <summary>
		/// Depth-first search by Id through expandable parents, split button lists and row panels;
		/// an expandable parent with children is searched only as an expandable parent, skipping
		/// the split button and row panel checks. A null or empty id or a null collection returns
		/// null.
		/// </summary>
		private RibbonItem? FindExistingItem(RibbonItemCollection items, string itemId)
		{
			if (string.IsNullOrEmpty(itemId) || items == null)
			{
				return null;
			}
			foreach (RibbonItem item in (Collection<RibbonItem>)(object)items)
			{
				if (item.Id == itemId)
				{
					return item;
				}
				IFlowRibbonExpandableParent expandableParent = item as IFlowRibbonExpandableParent;
				if (expandableParent != null && expandableParent.ExpandableItems != null)
				{
					RibbonItem found = FindExistingItem(expandableParent.ExpandableItems, itemId);
					if (found != null)
					{
						return found;
					}
					continue;
				}
				RibbonSplitButton splitButton = item as RibbonSplitButton;
				if (splitButton != null && ((RibbonListButton)(object)splitButton).Items != null)
				{
					RibbonItem found2 = FindExistingItem(((RibbonListButton)(object)splitButton).Items, itemId);
					if (found2 != null)
					{
						return found2;
					}
					continue;
				}
				RibbonRowPanel rowPanel = item as RibbonRowPanel;
				if (rowPanel != null && rowPanel.Items != null)
				{
					RibbonItem found3 = FindExistingItem(rowPanel.Items, itemId);
					if (found3 != null)
					{
						return found3;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Like FindExistingItem, but an expanded command item also matches through its expanded
		/// item or its parent item. The collection passed in is not null-checked, though nested
		/// calls are made only on non-null child collections.
		/// </summary>
		private object? SearchItemsRecursively(RibbonItemCollection items, string itemId)
		{
			foreach (RibbonItem item in (Collection<RibbonItem>)(object)items)
			{
				if (item.Id == itemId)
				{
					return item;
				}
				IFlowRibbonExpandedCommandItem expandedItem = item as IFlowRibbonExpandedCommandItem;
				if (expandedItem != null)
				{
					// The expanded item is tried before the parent item, so when both carry the id
					// the expanded one is returned.
					bool isExpandedMatch = expandedItem.ExpandedItem != null && expandedItem.ExpandedItem.Id == itemId;
					if (isExpandedMatch)
					{
						return expandedItem.ExpandedItem;
					}
					if (expandedItem.ParentItem != null && expandedItem.ParentItem.Id == itemId)
					{
						return expandedItem.ParentItem;
					}
				}
				IFlowRibbonExpandableParent expandableParent = item as IFlowRibbonExpandableParent;
				if (expandableParent != null)
				{
					if (expandableParent.ExpandableItems == null)
					{
						continue;
					}
					object? expandableResult = SearchItemsRecursively(expandableParent.ExpandableItems, itemId);
					if (expandableResult != null)
					{
						return expandableResult;
					}
					continue;
				}
				RibbonSplitButton splitButton = item as RibbonSplitButton;
				if (splitButton != null)
				{
					if (((RibbonListButton)(object)splitButton).Items == null)
					{
						continue;
					}
					object? splitResult = SearchItemsRecursively(((RibbonListButton)(object)splitButton).Items, itemId);
					if (splitResult != null)
					{
						return splitResult;
					}
					continue;
				}
				RibbonRowPanel rowPanel = item as RibbonRowPanel;
				if (rowPanel == null || rowPanel.Items == null)
				{
					continue;
				}
				object? rowResult = SearchItemsRecursively(rowPanel.Items, itemId);
				if (rowResult != null)
				{
					return rowResult;
				}
			}
			return null;
		}

		/// <summary>
		/// Lookup order is the recorded cookie, then the Cookie of the same instance stored for the
		/// current ribbon, then the fixed "RibbonSeparator" for any separator tracked under any
		/// ribbon; anything else gives null.
		/// </summary>
		public string? GetCookieForObject(object obj)
		{
			RibbonItem item = obj as RibbonItem;
			if (item != null)
			{
				string cookie;
				if (mQatItemCookies.TryGetValue(item, out cookie))
				{
					return cookie;
				}
				RibbonItemCollection items = GetItems(CurrentRibbon);
				if (items != null)
				{
					foreach (RibbonItem candidate in (Collection<RibbonItem>)(object)items)
					{
						if (candidate == obj)
						{
							return candidate.Cookie;
						}
					}
				}
			}
			if (obj is RibbonSeparator && HaveSeparator(obj as RibbonSeparator))
			{
				// All tracked separators share this one string, so the cookie marks a separator
				// without telling which.
				return "RibbonSeparator";
			}
			return null;
		}

		private bool HaveSeparator(RibbonSeparator separator)
		{
			// Searches the separators of every ribbon, not only CurrentRibbon.
			foreach (RibbonItemCollection items in mSeparators.Values)
			{
				if (((Collection<RibbonItem>)(object)items).Contains((RibbonItem)(object)separator))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Unlike FindItemInExpandableParents, this reflows the panel in every ribbon whose Id
		/// matches CurrentRibbon, not just the first.
		/// </summary>
		private void ReflowRibbonPanel(string tabId, string panelId)
		{
			foreach (InvFlowRibbonControl ribbonControl in FlowRibbonControl.Ribbons())
			{
				if (ribbonControl != null && string.Equals(ribbonControl.Id, mRibbonName))
				{
					RibbonTab tab = ribbonControl.FindRibbonTabById(tabId);
					if (tab != null)
					{
						RibbonPanel panel = tab.FindPanel(panelId);
						if (panel != null)
						{
							ribbonControl.ReflowPanel(panel, false);
						}
					}
				}
			}
		}
	}
}

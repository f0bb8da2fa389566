/*
 * Connects a WPF model browser to a host process over an IPC message channel, in both directions.
 * Browser controls call the sink methods as UI events happen. Each one sends a named message whose
 * payload usually starts with the browser id and the entry handle. Query methods also block on a
 * reply and read it. In the other direction, the host's named messages reach the handlers below.
 * These create browsers, host them in tabs, build and edit the node tree, drive search, selection,
 * blue dots and actions, and write any answer to a BinaryWriter. Entries are addressed by 64-bit
 * handles resolved with InvBrowserEntry.FromHandle, and browsers by ids resolved with
 * InvBrowserRoot.Find. Payload field order on both sides must match exactly.
 */
using static Autodesk.Inventor.IPC.Utility;
using Autodesk.Inventor.IPC;
using System;
using System.IO;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Autodesk.Inventor.UIModel.Browser
{
    /// <summary>
    /// Implements the browser event sink on top of CommTermEx, which supplies _SendMessage and
    /// RegisterHandler. Outgoing payloads and incoming handler replies are positional binary
    /// streams, so adding, removing or reordering a field needs the same change on the other side.
    /// </summary>
    [CommTerm(Name = "InvBrowser")]
    internal class InvBrowserCommTerm : CommTermEx, IInvBrowserEvents
    {
        /// <summary>
        /// Sentinels compared with the "insert after" handle in InsertNodeEx and MoveNode.
        /// TVI_FIRST means place the entry at the head of its siblings, and TVI_LAST means append
        /// it at the end. Any other value is treated as a real entry handle.
        /// </summary>
        private const UInt64 TVI_FIRST = 0xffffffffffff0001;
        private const UInt64 TVI_LAST = 0xffffffffffff0002;

        /// <summary>
        /// Registers incoming handlers once, at construction. Register() runs first, then the five
        /// handlers that parse their own raw payload. No handler can fire for a message whose
        /// registration has not run yet.
        /// </summary>
        public InvBrowserCommTerm(IMessageChannel outputMessageChannel)
            : base(outputMessageChannel)
        {
            Register();
            // Handlers registered by name get the raw BinaryReader. They must read fields in
            // exactly the order the sender wrote them, because nothing in the stream marks field
            // boundaries.
            _RegisterSearchResultFound();
            _RegisterSetSelections();
            _RegisterSetEditScope();
            _RegisterSetBlueDot();
            _RegisterSetActions();
        }

        #region Sink methods

        public void OnBrowserEntryCreating(InvBrowserEntry entry)
        { }

        public void OnBrowserEntryDestroying(InvBrowserEntry entry)
        {
        }

        public void OnMouseEnterBrowser(InvBrowserRoot ctrl)
        {
            // Payload is just the browser id, so the receiver knows which browser the pointer
            // entered but not where inside it.
            _SendMessage("MouseEnterBrowser", outs =>
            {
                outs.Write(ctrl.BrowserId);
            });
        }

        public void OnBrowserEntryExpanded(InvBrowserEntry entry, bool bExpanded, bool bNeedToFill, uint nDepth)
        {
            // Uses the value-list overload of _SendMessage. Fields go out as browser id, entry
            // handle, expanded flag, need-to-fill flag and depth, in that order.
            _SendMessage("NodeExpanded", entry.BrowserRoot.BrowserId, entry.Handle, bExpanded, bNeedToFill, nDepth);
        }

        public void OnMouseEnter(InvBrowserEntry entry, BrowserPartEnum part)
        {
            // The part under the pointer is sent as Int32, so the receiver decodes BrowserPartEnum
            // from a 4-byte integer.
            _SendMessage("MouseEnterNode", outs =>
            {
                outs.Write(entry.BrowserRoot.BrowserId);
                outs.Write(entry.Handle);
                outs.Write((Int32)part);
            });
        }

        public void OnMouseEnterBlankArea(InvBrowserRoot root)
        {
            _SendMessage("MouseEnterBlank", outs =>
            {
                outs.Write(root.BrowserId);
            });
        }

        public void OnLButtonDown(InvBrowserEntry entry, BrowserPartEnum part)
        { }

        public void OnLButtonUp(InvBrowserEntry entry, BrowserPartEnum part)
        { }

        public void OnRButtonDown(InvBrowserEntry entry, BrowserPartEnum part)
        {
            // Layout is browser id, entry handle, part as Int32. The blank-area overload below
            // matches it so the receiver can parse both the same way.
            _SendMessage("MouseRBD", outs =>
            {
                outs.Write(entry.BrowserRoot.BrowserId);
                outs.Write(entry.Handle);
                outs.Write((Int32)part);
            });
        }

        public void OnRButtonDown(InvBrowserRoot root)
        {
            // Reuses the "MouseRBD" message with handle 0 and BrowserNodeNone. A right click on
            // empty space therefore arrives with the same three-field layout as a click on a node.
            _SendMessage("MouseRBD", outs =>
            {
                outs.Write(root.BrowserId);
                outs.Write((ulong)0);
                outs.Write((Int32)BrowserPartEnum.BrowserNodeNone);
            });
        }

        public void OnDoubleClickBrowserEntry(InvBrowserEntry entry, BrowserPartEnum part)
        {
            // Same id, handle, Int32 part layout as the other node mouse messages, under its own
            // message name.
            _SendMessage("NodeDblClk", outs =>
            {
                outs.Write(entry.BrowserRoot.BrowserId);
                outs.Write(entry.Handle);
                outs.Write((Int32)part);
            });
        }

        public void OnHostedTabActive(InvBrowserRoot root, string tabId, bool bActive)
        {
            // Sends browser id, tab id string and active flag, telling the host which hosted tab
            // changed state.
            _SendMessage("TabActive", root.BrowserId, tabId, bActive);
        }

        public bool CanRenameNode(InvBrowserEntry entry)
        {
            // Blocking round trip: the answer comes back as a single boolean, read from the reply
            // stream returned by _SendMessage.
            BinaryReader replies = _SendMessage("CanRenameNode", outs =>
            {
                outs.Write(entry.BrowserRoot.BrowserId);
                outs.Write(entry.Handle);
            });

            bool bCanRename = replies.ReadBoolean();
            return bCanRename;
        }

        public string GetEditableText(InvBrowserEntry entry)
        {
            // Asks the host for the text to show in the inline editor, which may differ from the
            // displayed label. The reply uses the _ReadString helper, so the host must write it
            // with the matching string encoding.
            BinaryReader replies = _SendMessage("GetEditableText", outs =>
           {
               outs.Write(entry.BrowserRoot.BrowserId);
               outs.Write(entry.Handle);
           });
            string text = replies._ReadString();
            return text;
        }

        public bool RenameNode(InvBrowserEntry entry, string text)
        {
            // The proposed text follows the id and handle. The host answers with one boolean
            // saying whether it accepted the rename.
            BinaryReader replies = _SendMessage("RenameNode", outs =>
            {
                outs.Write(entry.BrowserRoot.BrowserId);
                outs.Write(entry.Handle);
                outs._WriteString(text);
            });

            bool success = replies.ReadBoolean();
            return success;
        }

        public void OnKeyboardDelete(InvBrowserRoot root)
        {
            // Only the browser id is sent; the receiver works out which nodes the Delete key
            // applies to.
            _SendMessage("KeyboardDelete", root.BrowserId);
        }

        public void NotifyDeleteNode(InvBrowserEntry entry)
        {
            // Reports a deletion request for one specific entry, unlike KeyboardDelete, which
            // carries only the browser id.
            _SendMessage("DeleteNode", outs =>
            {
                outs.Write(entry.BrowserRoot.BrowserId);
                outs.Write(entry.Handle);
            });
        }

        public string GetNodeToolTip(InvBrowserEntry entry, BrowserPartEnum part)
        {
            // Returns the host's plain tooltip string for the hovered part of the entry. The part
            // decides which text is wanted.
            BinaryReader replies = _SendMessage("GetNodeToolTip", outs =>
            {
                outs.Write(entry.BrowserRoot.BrowserId);
                outs.Write(entry.Handle);
                outs.Write((Int32)part);
            });
            string text = replies._ReadString();
            return text;
        }

        /// <summary>
        /// Parses an extended tooltip from a reply stream: a UInt32 item count, then for each item
        /// a UInt32 type tag followed by that type's fields. Items are added in stream order. Badge
        /// strings that arrive empty become null, so consumers only need a null check.
        /// </summary>
        private InvBrowserExtendedTooltip ReadExtendedTooltip(BinaryReader inputs)
        {
            uint nItemCount = inputs.ReadUInt32();
            // A count of zero yields null rather than an empty tooltip object. Callers can then
            // treat null as "no extended tooltip".
            if (nItemCount == 0)
                return null;
            InvBrowserExtendedTooltip tooltip = new InvBrowserExtendedTooltip();

            for (uint i = 0; i < nItemCount; ++i)
            {
                InvBrowserExtendedTooltipType itemType = (InvBrowserExtendedTooltipType)inputs.ReadUInt32();
                InvBrowserExtendedTooltipItem tooltipItem = null;
                // Fields per type: Text is text, then badge. DirectImage is a UInt32 byte length,
                // the image bytes, then badge. XAMLImage is image name, then badge.
                switch (itemType)
                {
                    case InvBrowserExtendedTooltipType.Text:
                        {
                            string text = inputs._ReadString();
                            string badge = inputs._ReadString();
                            // A non-empty Text badge name becomes a pack path under the badge
                            // icons folder. For example "X" becomes
                            // "/InvUIModelBrowser;component/Resources/Icons/Badges/X.xaml".
                            if (!string.IsNullOrEmpty(badge))
                            {
                                badge = $"/InvUIModelBrowser;component/Resources/Icons/Badges/{badge}.xaml";
                            }
                            else
                            {
                                badge = null;
                            }

                            tooltipItem = new InvBrowserExtendedTooltipTextItem(text, badge);
                        }
                        break;
                    case InvBrowserExtendedTooltipType.DirectImage:
                        {
                            uint nImageDataSize = inputs.ReadUInt32();
                            byte[] imageData = null;
                            // A zero length means no bytes follow. The badge string is still read
                            // next, so the stream stays aligned for the following item.
                            if (nImageDataSize > 0)
                            {
                                imageData = inputs.ReadBytes((int)nImageDataSize);
                            }
                            string badge = inputs._ReadString();
                            // Unlike the Text case, a DirectImage badge is passed through as
                            // received and not turned into a resource path.
                            badge = string.IsNullOrEmpty(badge) ? null : badge;

                            // With no image data, no item is created, and the null check below
                            // drops this entry from the tooltip.
                            if (imageData != null)
                            {
                                BitmapImage image = new BitmapImage();
                                using (MemoryStream stream = new MemoryStream(imageData))
                                {
                                    image.BeginInit();
                                    // OnLoad makes WPF decode the whole stream inside EndInit.
                                    // That is what lets the MemoryStream be disposed at the end of
                                    // the using block while the bitmap stays usable.
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.StreamSource = stream;
                                    image.EndInit();
                                }
                                tooltipItem = new InvBrowserExtendedTooltipDirectImageItem(image, badge);
                            }
                        }
                        break;
                    case InvBrowserExtendedTooltipType.XAMLImage:
                        {
                            string imageName = inputs._ReadString();
                            string badge = inputs._ReadString();
                            // The image name is always turned into a pack path under the Images
                            // folder, even if it is empty. Its badge, like DirectImage's, stays
                            // raw.
                            imageName = $"/InvUIModelBrowser;component/Resources/Images/{imageName}.xaml";
                            badge = string.IsNullOrEmpty(badge) ? null : badge;
                            tooltipItem = new InvBrowserExtendedTooltipXAMLImageItem(imageName, badge);
                        }
                        break;
                }

                // Only items that were actually built are added, so the tooltip can end up with
                // fewer items than nItemCount.
                if (tooltipItem != null)
                {
                    tooltip.AddItem(tooltipItem);
                }
            }

            return tooltip;
        }

        public InvBrowserExtendedTooltip GetNodeTextToolTip(InvBrowserEntry entry)
        {
            // Sends the browser id and handle, then hands the reply stream to ReadExtendedTooltip.
            // The result is null when the host reports zero items.
            BinaryReader replies = _SendMessage("GetNodeTextToolTip", outs =>
            {
                outs.Write(entry.BrowserRoot.BrowserId);
                outs.Write(entry.Handle);
            });
            return ReadExtendedTooltip(replies);
        }

        public InvBrowserExtendedTooltip GetNodeActionTooltip(InvBrowserEntry entry, BrowserActionId actionId)
        {
            // Same as GetNodeTextToolTip, but the action id is appended as a uint so the host can
            // describe that particular action.
            BinaryReader replies = _SendMessage("GetNodeActionTooltip", outs =>
            {
                outs.Write(entry.BrowserRoot.BrowserId);
                outs.Write(entry.Handle);
                outs.Write((uint)actionId);
            });
            return ReadExtendedTooltip(replies);
        }

        public int GetNodeId(InvBrowserEntry entry)
        {
            // The host's node id for this entry arrives as an Int32.
            BinaryReader replies = _SendMessage("GetNodeId", outs =>
            {
                outs.Write(entry.BrowserRoot.BrowserId);
                outs.Write(entry.Handle);
            });
            int nodeId = replies.ReadInt32();
            return nodeId;
        }

        public IntPtr GetNodeIcon(uint nNativeIndex, bool bIsStateIcon)
        {
            // The payload is only the native icon index and the state-icon flag, with no browser
            // id. The reply is a 64-bit value wrapped in an IntPtr.
            BinaryReader replies = _SendMessage("GetNodeIcon", nNativeIndex, bIsStateIcon);
            long handle = replies.ReadInt64();
            return new IntPtr(handle);
        }
        public void OnMouseHoverOver(InvBrowserEntry entry, BrowserPartEnum part)
        {
            // Hover uses the same id, handle, Int32 part layout as MouseEnterNode under a separate
            // message name.
            _SendMessage("MouseHoverOver", outs =>
            {
                outs.Write(entry.BrowserRoot.BrowserId);
                outs.Write(entry.Handle);
                outs.Write((Int32)part);
            });
        }
        public void OnContextMenu(InvBrowserRoot root)
        {
            // Only the browser id is sent; the host decides which menu to show.
            _SendMessage("ContextMenu", outs =>
            {
                outs.Write(root.BrowserId);
            });
        }
        public void OnInitDragDrop(InvBrowserRoot root)
        {
            // Only the browser id is sent when a drag starts inside the browser.
            _SendMessage("InitDragDrop", outs =>
            {
                outs.Write(root.BrowserId);
            });
        }
        public void OnSelectedNodes(InvBrowserRoot root, List<InvBrowserEntry> entries, bool bSelectedByRMB = false)
        {

            // Layout is browser id, Int32 entry count, Int32 right-button flag, then one handle
            // per entry in list order. An empty list sends a count of 0 and no handles.
            _SendMessage("SelectedNodes", outs =>
            {
                outs.Write(root.BrowserId);
                outs.Write(entries.Count);
                // Convert.ToInt32 encodes the flag as 1 for true and 0 for false, so it travels as
                // a 4-byte value rather than one byte.
                outs.Write(Convert.ToInt32(bSelectedByRMB));
                entries.ForEach(x => outs.Write(x.Handle));
            });
        }
        public void OnScroll(InvBrowserRoot root, bool bHorizontalScrollBar)
        {
            // Scroll notices go out only when the root's Handle is non-zero.
            if (root.Handle != 0)
            {
                _SendMessage("Scroll", root.BrowserId, bHorizontalScrollBar);
            }
        }
        public void OnShowIPropertyDialog(InvBrowserEntry entry)
        {
            _SendMessage("ShowIPropertyDialog", outs =>
            {
                outs.Write(entry.BrowserRoot.BrowserId);
                outs.Write(entry.Handle);
            });
        }

        public void OnClickEditScope(InvBrowserEntry entry)
        {
            _SendMessage("ClickEditScope", outs =>
            {
                outs.Write(entry.BrowserRoot.BrowserId);
                outs.Write(entry.Handle);
            });
        }
        public void OnClickBlueDot(InvBrowserEntry entry)
        {
            _SendMessage("ClickBlueDot", outs =>
            {
                outs.Write(entry.BrowserRoot.BrowserId);
                outs.Write(entry.Handle);
            });
        }
        public void InvokeAction(InvBrowserEntry entry, BrowserActionId actionId)
        {
            // The action id travels as a uint after the id and handle, matching the layout of
            // GetNodeActionTooltip.
            _SendMessage("InvokeAction", outs =>
            {
                outs.Write(entry.BrowserRoot.BrowserId);
                outs.Write(entry.Handle);
                outs.Write((uint)actionId);
            });
        }
        public Cursor OnQueryCursor(InvBrowserRoot root)
        {
            // The host replies with a 64-bit cursor handle. Zero means fall back to the standard
            // arrow cursor.
            BinaryReader replies = _SendMessage("QueryCursor", root.BrowserId);
            long handle = replies.ReadInt64();
            if (handle == 0)
                return Cursors.Arrow;
            else
                return CursorInteropHelper.Create(new SafeCursorHandle(new IntPtr(handle), true));
        }

        public void TryCloseContextMenu()
        {
            // Sends the message name with an empty payload; nothing identifies a browser or entry.
            _SendMessage("TryCloseContextMenu", outs =>
           {
           });
        }

        #endregion

        #region Handle group browser management methods

        /// <summary>
        /// Hosts an existing browser in a tab of the group named by hostId. The reply is the tab's
        /// window handle as a 64-bit value, or 0 when the browser is unknown or the tab is missing
        /// or invalid.
        /// </summary>
        [MessageHandlerEx]
        void HostBrowserInGroup(UInt64 browserId, string hostId, string tabId, string tabText, BinaryWriter replies)
        {
            bool isNew = false;
            var root = InvBrowserRoot.Find(browserId);
            if (null == root)
            {
                // An unknown browser id still writes an 8-byte zero. The host always reads a reply
                // of the same size.
                replies.Write((UInt64)0);
                return;
            }

            // isNew reports whether HostBrowser created the tab in this call. Only then does a
            // host window need to be built for it.
            var tab = InvTabbedBrowserControl.HostBrowser(root, hostId, tabId, tabText, out isNew);

            if (isNew && null != tab)
            {
                // A new tab gets a fresh host window titled with the tab text. Manual sizing stops
                // the window from resizing itself to the tab's content.
                var rootWnd = InterOper.CreateHostWindow(tabText, 0);
                rootWnd.SizeToContent = System.Windows.SizeToContent.Manual;
                // The window is attached to the tab only if the tab is valid; an invalid tab
                // leaves its Hwnd unset.
                if (tab.IsValid)
                {
                    rootWnd.RootVisual = tab;
                    tab.Hwnd = rootWnd;
                }
            }

            // An existing tab reuses the Hwnd stored when it was first created, so repeated calls
            // return the same window handle.
            if (null != tab && tab.IsValid)
            {
                replies.Write(tab.Hwnd.Handle.ToInt64());
            }
            else
            {
                replies.Write((UInt64)0);
            }
        }


        [MessageHandlerEx]
        void UnhostBrowser(UInt64 browserId, string tabId, BinaryWriter replies)
        {
            // Returns whatever index InvTabbedBrowserControl.UnhostBrowser reports, written as a
            // UInt32.
            int nIndex = InvTabbedBrowserControl.UnhostBrowser(browserId, tabId);
            replies.Write((UInt32)nIndex);
        }

        [MessageHandlerEx]
        void DestroyBrowserChildHWnd(UInt64 handleId, BinaryWriter replies)
        {
            // The reply is a single boolean from the tabbed control's attempt to destroy the child
            // window with this handle id.
            bool bSuccess  = InvTabbedBrowserControl.DestroyBrowserChildHWnd(handleId);
            replies.Write(bSuccess);
        }

        [MessageHandlerEx]
        void GetHostedActiveView(string hostId, BinaryWriter replies)
        {
            // Replies with the active browser's id, or an 8-byte 0 when the host group or its
            // active browser does not exist.
            var ctrl = InvTabbedBrowserControl.Find(hostId);
            if (null == ctrl)
            {
                replies.Write((UInt64)0);
                return;
            }

            var view = ctrl.ActiveBrowser;
            if (null == view)
            {
                replies.Write((UInt64)0);
                return;
            }

            replies.Write(view.BrowserId);
        }


        [MessageHandlerEx]
        void GetHostedViewCount(string hostId, BinaryWriter replies)
        {
            // Replies with the number of browsers the host group holds, or 0 for an unknown host
            // id.
            var ctrl = InvTabbedBrowserControl.Find(hostId);
            if (null == ctrl)
            {
                replies.Write((UInt32)0);
                return;
            }
            replies.Write((UInt32)ctrl.BrowsersMapCount);
        }

        [MessageHandlerEx]
        void ResizeBrowser(string browserId, UInt32 cx, UInt32 cy)
        {
            var ctrl = InvTabbedBrowserControl.Find(browserId);
            if(null != ctrl)
            {
                // cx and cy are GDI sizes. InterOper.GDISizeToWPFSize converts them to WPF units
                // before they are assigned. An unknown id is ignored.
                var size = InterOper.GDISizeToWPFSize(cx, cy);
                ctrl.Width = size.Width;
                ctrl.Height = size.Height;
            }
        }

        [MessageHandlerEx]
        void IsActiveTab(ulong browserId, string tabId, BinaryWriter replies)
        {
            // Replies with one boolean for whether tabId is the active tab of that browser's host.
            bool bActive = InvTabbedBrowserControl.IsActiveTab(browserId, tabId);
            replies.Write(bActive);
        }


        [MessageHandlerEx]
        void GetActiveTab(ulong browserId, BinaryWriter replies)
        {
            ulong uId;
            string tabId;
            // Reply layout: true, then the active browser id and the tab id string. If there is no
            // active tab, only false is written, so the reader must check the flag before reading
            // further.
            var bExists =  InvTabbedBrowserControl.GetActiveTab(browserId, out uId, out tabId);
            if(bExists)
            {
                replies.Write(true);
                replies.Write(uId);
                replies._WriteString(tabId);
                return;
            }
            replies.Write(false);
        }

        [MessageHandlerEx]
        void ActivateBrowser(ulong browserId, string tabId)
        {
            // Makes the given tab the active one in its host.
            InvTabbedBrowserControl.ActivateBrowser(browserId, tabId);
        }

        [MessageHandlerEx]
        void EnableAllTabs(ulong browserId, bool bEnable)
        {
            // Enables or disables every tab in the group that holds this browser.
            InvTabbedBrowserControl.EnableAllTabs(browserId, bEnable);
        }

        [MessageHandlerEx]
        void SetBrowserHostTabText(ulong browserId, string tabId, string tabText)
        {
            // Updates the caption of one hosted tab.
            InvTabbedBrowserControl.UpdateHostTabText(browserId, tabId, tabText);
        }

        #endregion

        #region Handle browser management methods

        [MessageHandlerEx]
        void CreateBrowser(UInt64 browserId)
        {
            // Creates a browser under the fixed name "Browser" with the id chosen by the host.
            // Later messages use that id to find it.
            InvBrowserRoot.CreateBrowser("Browser", browserId);
        }

        [MessageHandlerEx]
        void DestroyBrowser(UInt64 browserId)
        {
            // Destroys the browser registered under this id.
            InvBrowserRoot.DestroyBrowser(browserId);
        }

        [MessageHandlerEx]
        void SetFocus(ulong browserId)
        {
            // Focuses the browser's UI element; an unknown id is ignored.
            InvBrowserRoot root = InvBrowserRoot.Find(browserId);
            if (null != root)
            {
                root.UI.Focus();
            }
        }

        [MessageHandlerEx]
        void ShowBrowser(UInt64 browserId, string tabId, bool bShow)
        {
            // Shows or hides one browser tab in its host.
            InvTabbedBrowserControl.ShowBrowser(browserId, tabId, bShow);
        }

        #endregion

        #region Handle node management methods

		/// <summary>
		/// Creates an entry, places it in the tree, applies its attributes and replies with its new
		/// handle. The host stores that handle to address the node in later messages.
		/// </summary>
		[MessageHandlerEx]
		void InsertNodeEx(bool bRoot, UInt64 hParent, UInt64 hNodeAfter, string text, bool bForeVis, uint clrForeground
			, uint clrBackground, uint fontStyle, bool bNodeHasChildren, bool bNodeHasAssociatedChildren, UInt32 nNativeIconIndex
			, UInt32 nFirstStateIconIndex, UInt32 nSecondStateIconIndex, ulong hNodeData, BinaryWriter replies)
		{
			InvBrowserEntry entry = null;
			// With bRoot set, hParent is a browser id, not an entry handle. The entry is appended
			// under the browser's RootEntry container, and the container is expanded so top-level
			// nodes are visible.
			if (bRoot)
			{
				var root = InvBrowserRoot.Find(hParent);
				if (null != root)
				{
					entry = root.CreateEntry(text);
					root.RootEntry.AddChild(entry);
					root.RootEntry.IsExpanded = true;
				}
			}
			else
			{
				// Otherwise hParent is an entry handle. The new entry is created by the parent's
				// own browser root, so it belongs to the same browser as the parent.
				var parent = InvBrowserEntry.FromHandle(hParent);
				entry = parent.BrowserRoot.CreateEntry(text);

				// TVI_FIRST puts the entry at the head of the children and TVI_LAST appends it.
				// Any other value names the sibling to insert after.
				if (TVI_FIRST == hNodeAfter)
				{
					parent.AddChildToHead(entry);
				}
				else if (TVI_LAST == hNodeAfter)
				{
					parent.AddChild(entry);
				}
				else
				{
					// Add after hNodeAfter
					var nodeAfter = InvBrowserEntry.FromHandle(hNodeAfter);
					// If the "after" handle does not resolve to an entry, the new entry is
					// appended at the end instead.
					if (null != nodeAfter)
					{
						parent.AddChildAfter(entry, nodeAfter);
					}
					else
					{
						parent.AddChild(entry);
					}
				}
			}

			// Attributes are applied after placement, in the same way for root and child entries:
			// colors and font style, child flags, then the three native icon slots.
			entry.SetNodeAttributes(bForeVis, clrForeground, clrBackground, fontStyle);
			entry.HasChildren = bNodeHasChildren;
			entry.HasAssociatedChildren = bNodeHasAssociatedChildren;
			entry.SetNativeIcon(NodeIconType.NIT_TYPE, nNativeIconIndex);
			entry.SetNativeIcon(NodeIconType.NIT_FIRST_STATE, nFirstStateIconIndex);
			entry.SetNativeIcon(NodeIconType.NIT_SECOND_STATE,nSecondStateIconIndex);
			// UserData is an opaque 64-bit value kept for the host and returned unchanged by
			// GetNodeData.
			entry.UserData = hNodeData;

			// Send back the node handle
			replies.Write(entry.Handle);
		}

		/// <summary>
		/// Reorders an entry among its own siblings. Nothing happens when the entry or the named
		/// sibling cannot be resolved, or when that sibling has a different parent.
		/// </summary>
		[MessageHandlerEx]
        void MoveNode(UInt64 hNode, UInt64 hAfterSiblingNode)
        {
            var entry = InvBrowserEntry.FromHandle(hNode);
            if (null == entry)
                return;

            // nFrom is the entry's current index. nTo is where it should end up, computed from the
            // sentinels or the target sibling.
            var siblings = entry.Parent.Items;
            int nFrom = siblings.IndexOf(entry);
            int nTo = 0;

            // TVI_FIRST moves the entry to index 0 and TVI_LAST to the last index, Count - 1.
            if (hAfterSiblingNode == TVI_FIRST)
                nTo = 0;
            else if (hAfterSiblingNode == TVI_LAST)
                nTo = siblings.Count - 1;
            else
            {
                var afterSibling = InvBrowserEntry.FromHandle(hAfterSiblingNode);
                if (null == afterSibling || afterSibling.Parent != entry.Parent)
                    return;

                var nTarget = siblings.IndexOf(afterSibling);

                // When the entry sits before the target, the target slides down one place once the
                // entry leaves. The target's own index is then the slot right after it. Example
                // with [A,B,C,D]: moving A after C gives nTo = 2 and the order B,C,A,D. Moving D
                // after A gives nTo = 1 and A,D,B,C.
                nTo = nFrom <= nTarget ? nTarget : nTarget + 1;
            }

            entry.Parent.MoveChild(nFrom, nTo);
        }

        /// <summary>
        /// Re-applies colors, font style and the three icon indexes to an existing entry.
        /// HasChildren changes only when bUpdateHasChildren is set, so the host can leave it alone.
        /// </summary>
        [MessageHandlerEx]
		void UpdateNodeAttributes(UInt64 hNode, string text, bool bForeVis, UInt32 clrForeground
			, UInt32 clrBackground, UInt32 fontStyle, bool bUpdateHasChildren, bool bNodeHasChildren, UInt32 nNativeIconIndex
			, UInt32 nFirstStateIconIndex, UInt32 nSecondStateIconIndex)
		{
			var entry = InvBrowserEntry.FromHandle(hNode);
			entry.SetNodeAttributes(bForeVis, clrForeground, clrBackground, fontStyle);
			if (bUpdateHasChildren)
			{
				entry.HasChildren = bNodeHasChildren;
			}
			entry.SetNativeIcon(NodeIconType.NIT_TYPE, nNativeIconIndex);
			entry.SetNativeIcon(NodeIconType.NIT_FIRST_STATE, nFirstStateIconIndex);
			entry.SetNativeIcon(NodeIconType.NIT_SECOND_STATE, nSecondStateIconIndex);
		}

		[MessageHandlerEx]
		void SetNodeIcon(UInt64 hNode, UInt32 nNativeIconIndex)
		{
			var entry = InvBrowserEntry.FromHandle(hNode);
			// Replaces only the main type icon; the two state icon slots keep their values.
			entry.SetNativeIcon(NodeIconType.NIT_TYPE, nNativeIconIndex);
		}

		[MessageHandlerEx]
		void RefreshBrowserIcon(UInt32 nNativeIconIndex, bool bIsStateIcon)
		{
			// Global.RefreshBrowserIcon returns an image index. ushort.MaxValue means there is
			// nothing to refresh, so the browsers are not notified.
			ushort nImageIndex = Global.RefreshBrowserIcon(nNativeIconIndex, bIsStateIcon);
			if (nImageIndex == ushort.MaxValue)
			{
				return;
			}
			InvBrowserRoot.OnIconRefreshed(nImageIndex, bIsStateIcon);
		}
		[MessageHandlerEx]
		void RefreshBrowserIconAll()
		{
			// Refreshes all browser icons through Global in one call.
			Global.RefreshBrowserIconAll();
		}

		/// <summary>
		/// Deletes an entry and its whole subtree. The entry is detached from its parent first,
		/// each child is deleted by a recursive call, and the entry itself is destroyed last.
		/// Descendants are therefore destroyed before their ancestors. An unknown handle does
		/// nothing.
		/// </summary>
		[MessageHandlerEx]
		void DeleteNode(UInt64 handle)
		{
			var entry = InvBrowserEntry.FromHandle(handle);
			if (null != entry)
			{
				// Remove from the parent entry first.
				var parent = entry.Parent;
				if (null != parent)
				{
					parent.RemoveChild(entry);
				}

				// Delete children
				var child = entry.FirstOrDefaultChild;
				while (null != child)
				{
					InvBrowserEntry current = child;
					// NextSibling is read before the recursive call. That call detaches the
					// current child from this entry, and reading the link afterwards could end the
					// loop early.
					child = child.NextSibling;
					DeleteNode(current.Handle);
				}

				var root = entry.BrowserRoot;
				if (null != root)
				{
					// The handle is destroyed through the entry's own browser root only after all
					// of its descendants are gone.
					root.DestroyEntry(entry.Handle);
				}
			}
		}



		[MessageHandlerEx]
		void DeleteAllNodes(UInt64 browserId)
		{
			var root = InvBrowserRoot.Find(browserId);
			if (null != root)
			{
				// Clears every entry of the browser in one call instead of deleting nodes one
				// message at a time.
				root.DeleteAll();
			}
		}

		[MessageHandlerEx]
		void IsNodeValid(UInt64 browserId, UInt64 handle, BinaryWriter replies)
		{
			var root = InvBrowserRoot.Find(browserId);
			if (null != root)
			{
				// The handle is looked up only inside the given browser. A handle that belongs to
				// another browser is reported as not valid.
				var entry = root.FindEntry(handle);
				replies.Write(null != entry);
			}
			else
			{
				replies.Write(false);
			}
		}

		[MessageHandlerEx]
		void IsNodeSelected(UInt64 browserId, UInt64 hNode, BinaryWriter replies)
		{
			var entry = InvBrowserEntry.FromHandle(hNode);

			// Replies with the entry's current selection flag.
			replies.Write(entry.IsSelected);
		}

		[MessageHandlerEx]
        void IsNodePreselected(UInt64 browserId, UInt64 hNode, BinaryWriter replies)
        {
            InvBrowserEntry entry = null;

            entry = InvBrowserEntry.FromHandle(hNode);

            // An unresolved handle answers false instead of failing.
            replies.Write(null != entry ? entry.IsPreselection : false);
        }

        /// <summary>
        /// Selects or deselects one entry in the given browser. Only selecting also scrolls the
        /// entry to the top of the view.
        /// </summary>
        [MessageHandlerEx]
        void SelectNode(UInt64 browserId, UInt64 hNode, bool bSelect)
        {
            InvBrowserRoot browser = InvBrowserRoot.Find(browserId);
            if (null == browser)
                return;

            var entry = InvBrowserEntry.FromHandle(hNode);
            if (bSelect)
                browser.SelectItem(entry);
            else
                browser.DeselectItem(entry);

            if (bSelect)
            {
                entry.ScrollToTop();
            }
        }

        /// <summary>
        /// Registered by name because the payload holds a variable-length list of handles.
        /// </summary>
        void _RegisterSetSelections()
        {
            RegisterHandler("SetSelections", SetSelections);
        }

        /// <summary>
        /// Payload: browser id, UInt32 count, then count entry handles. All handles are read and
        /// resolved before the browser lookup, so the whole payload is consumed even when the
        /// browser no longer exists.
        /// </summary>
        void SetSelections(String messageName, BinaryReader inputs, BinaryWriter replies)
        {

            var browserId = inputs.ReadUInt64();
            var count = inputs.ReadUInt32();
            InvBrowserEntry[] selections = new InvBrowserEntry[count];
            for (uint i = 0; i < count; i++)
                selections[i] = InvBrowserEntry.FromHandle(inputs.ReadUInt64());

            InvBrowserRoot browser = InvBrowserRoot.Find(browserId);
            if (null != browser)
            {
                // The browser receives the whole array in one call, in the order the host sent the
                // handles.
                browser.SetSelections(selections);
            }
        }

        [MessageHandlerEx]
        void ClearPreselections(UInt64 browserId)
        {
            var browser = InvBrowserRoot.Find(browserId);
            // The null-conditional call skips an unknown browser id.
            browser?.ClearPreselections();
        }

        #region Handle node methods

        [MessageHandlerEx]
		void NodeHasChildren(UInt64 hNode, BinaryWriter replies)
		{
			InvBrowserEntry entry = InvBrowserEntry.FromHandle(hNode);

			// Replies with the entry's HasChildren flag, which the host sets. It may be true
			// before any child entries exist.
			replies.Write(entry.HasChildren);
		}

		[MessageHandlerEx]
		void SetNodeHasChildren(UInt64 hNode, bool bHasChildren)
		{
			var entry = InvBrowserEntry.FromHandle(hNode);
			// Lets the host mark an entry as expandable, or not, independently of the children it
			// actually holds.
			entry.HasChildren = bHasChildren;
		}

		[MessageHandlerEx]
		void GetFirstChild(UInt64 browserId, UInt64 hNode, BinaryWriter replies)
		{
			var entry = InvBrowserEntry.FromHandle(hNode);
			// Replies with the first child's handle, or 0 when the entry has no children.
			entry = entry.FirstOrDefaultChild;
			if (null == entry)
			{
				replies.Write((UInt64)0);
				return;
			}

			replies.Write(entry.Handle);
		}

		[MessageHandlerEx]
		void GetChildrenCount(UInt64 browserId, UInt64 hNode, bool bIncludeDummy, BinaryWriter replies)
		{
			var entry = InvBrowserEntry.FromHandle(hNode);
			// bIncludeDummy is passed through to GetChildrenCount, which decides whether
			// placeholder children are counted. The result is sent as a UInt32.
			int count = entry.GetChildrenCount(bIncludeDummy);
			replies.Write((UInt32)count);
		}

        /// <summary>
        /// Starts inline label editing. Any other entry already being edited is stopped first, so
        /// at most one label is in edit mode per browser.
        /// </summary>
        [MessageHandlerEx]
        void EditLabel(UInt64 browserId, UInt64 hNode)
        {
            InvBrowserEntry entry = null;

            InvBrowserRoot root = InvBrowserRoot.Find(browserId);
            // A handle of 0 means the current selection: the last selected item, or else the first
            // selected item. If neither exists, nothing is edited.
            if (0 != hNode)
            {
                entry = InvBrowserEntry.FromHandle(hNode);
            }
            else
            {
                entry = root.UI.LastSelectedItem;
                if (null == entry)
                {
                    entry = root.GetFirstSelectedItem();
                }
            }
            if (null != entry)
            {
                var otherEntryEditing = root.ItemEditingLabel;
                if (null != otherEntryEditing)
                {
                    // Stopping the other editor only when it is a different entry avoids
                    // restarting an edit already running on this entry.
                    if (otherEntryEditing != entry)
                    {
                        otherEntryEditing.StopEditLabel();
                    }
                }
                entry.StartEditLabel();
            }
        }

        [MessageHandlerEx]
        void IsEditingLabel(UInt64 browserId, BinaryWriter replies)
        {
            InvBrowserRoot root = InvBrowserRoot.Find(browserId);
            if (null == root)
            {
                replies.Write(false);
                return;
            }

            // Editing is in progress exactly when the root has an ItemEditingLabel.
            bool bIsEditingLabel = (null != root.ItemEditingLabel);
            replies.Write(bIsEditingLabel);
        }

        [MessageHandlerEx]
        void IsRetryEditingLabel(UInt64 browserId, BinaryWriter replies)
        {
            InvBrowserRoot root = InvBrowserRoot.Find(browserId);
            if (null == root)
            {
                replies.Write(false);
                return;
            }

            // Replies with the UI's RetryingRename flag; an unknown browser answers false.
            replies.Write(root.UI.RetryingRename);
        }

        /// <summary>
        /// Takes a point in screen coordinates and converts it into the browser UI's own
        /// coordinates before hit testing. Replies with the hit entry's handle, or 0 when nothing
        /// is hit.
        /// </summary>
        [MessageHandlerEx]
        void HitTest(UInt64 browserId, Int32 x, Int32 y, BinaryWriter replies)
        {
            InvBrowserRoot root = InvBrowserRoot.Find(browserId);
            if (null == root)
            {
                replies.Write((ulong)0);
                return;
            }
            Point point = new Point(x, y);
            point = root.UI.PointFromScreen(point);

            InvBrowserEntry entry = root.HitTest(point);
            if (null == entry)
            {
                replies.Write((ulong)0);
                return;
            }

            replies.Write(entry.Handle);
        }

        [MessageHandlerEx]
        void ExpandNode(UInt64 hNode, bool bExpand)
        {
            var entry = InvBrowserEntry.FromHandle(hNode);
            // Setting IsExpanded opens or closes the entry as the host asks.
            entry.IsExpanded = bExpand;
        }

        [MessageHandlerEx]
        void IsNodeExpanded(UInt64 hNode, BinaryWriter replies)
        {
            var entry = InvBrowserEntry.FromHandle(hNode);
            // Replies with the entry's expanded state.
            replies.Write(entry.IsExpanded);
        }

		#region Handle node data

		[MessageHandlerEx]
		void SetNodeData(UInt64 hNode, UInt64 hData)
		{
			var entry = InvBrowserEntry.FromHandle(hNode);
			// Stores the host's opaque 64-bit value on the entry; InsertNodeEx sets the first one.
			entry.UserData = hData;
		}

		[MessageHandlerEx]
		void GetNodeData(UInt64 hNode, BinaryWriter replies)
		{
			// Handle 0 replies 0 at once, without a lookup.
			if (0 == hNode)
			{
				replies.Write((UInt64)0);
				return;
			}

			var entry = InvBrowserEntry.FromHandle(hNode);
			// An unresolved handle also replies 0, so the host cannot tell it apart from an entry
			// whose data is 0.
			if (null != entry)
			{
				replies.Write(entry.UserData);
				return;
			}

			replies.Write((UInt64)0);
		}
        #endregion

        #region Appearance control methods

        [MessageHandlerEx]
		void SetNodePreselection(UInt64 hNode, bool bSet)
		{
			var entry = InvBrowserEntry.FromHandle(hNode);
			// Turns the preselection highlight of one entry on or off; ClearPreselections removes
			// it for a whole browser.
			entry.IsPreselection = bSet;
		}
        #endregion
        #endregion
        #endregion


        #region Browser panel methods

        [MessageHandlerEx]
        void AddBrowserPanel(UInt64 browserId, UInt64 hBrowserPanelData, string panelName)
        {
        }

        #endregion

        #region Tree Access

        [MessageHandlerEx]
        void GetNodeCount(UInt64 browserId, BinaryWriter replies)
        {
            var browser = InvBrowserRoot.Find(browserId);
            // Replies with the browser's EntryCount.
            replies.Write(browser.EntryCount);
        }

        [MessageHandlerEx]
        void SetNodeText(ulong browserId, ulong hNode, string text)
        {
            var entry = InvBrowserEntry.FromHandle(hNode);

            // Changes the displayed label directly, without the rename round trip through
            // CanRenameNode and RenameNode.
            entry.Text = text;
        }

        [MessageHandlerEx]
        void GetNodeText(ulong browserId, ulong hNode, BinaryWriter replies)
        {
            var entry = InvBrowserEntry.FromHandle(hNode);

            // Written with _WriteString, so the host must read it with the matching string helper.
            replies._WriteString(entry.Text);
        }

        [MessageHandlerEx]
        void GetNextSiblingNode(ulong browserId, ulong hNode, BinaryWriter replies)
        {
            var itemNode = InvBrowserEntry.FromHandle(hNode);

            if (null != itemNode)
            {
                var next = itemNode.NextSibling;
                // The literal 0 becomes a ulong in this conditional, so both outcomes write 8
                // bytes, just as the unresolved-handle branch does.
                replies.Write(null == next ? 0 : next.Handle);
            }
            else
            {
                replies.Write((ulong)0);
            }
        }

        [MessageHandlerEx]
        void GetParentNode(ulong browserId, ulong hNode, BinaryWriter replies)
        {
            var itemNode = InvBrowserEntry.FromHandle(hNode);

            if (null != itemNode)
            {
                var parent = itemNode.Parent;
                // A top-level entry's parent is the browser's RootEntry container, so its handle
                // is returned rather than 0.
                replies.Write(null == parent ? 0UL : parent.Handle);
            }
            else
            {
                replies.Write((ulong)0);
            }
        }

        /// <summary>
        /// The host's "root node" is the first top-level entry, meaning the first child of the
        /// RootEntry container that InsertNodeEx with bRoot adds to. The container itself is never
        /// returned.
        /// </summary>
        [MessageHandlerEx]
        void GetRootNode(ulong browserId, BinaryWriter replies)
        {
            var browser = InvBrowserRoot.Find(browserId);
            if (null == browser)
            {
                replies.Write((ulong)0);
                return;
            }

            // A browser with no top-level entries replies 0.
            if (0 == browser.RootEntry.ChildCount)
            {
                replies.Write((ulong)0);
                return;
            }

            var item = browser.RootEntry.Items[0];

            if (null != item)
            {
                replies.Write(item.Handle);
            }
            else
            {
                replies.Write((ulong)0);
            }
        }
        #endregion

        #region Drag/drop support

        [MessageHandlerEx]
        void SetInsertMark(ulong browserId, ulong hNode, bool bAfter)
        {
            var browser = InvBrowserRoot.Find(browserId);
            if (null == browser)
                return;

            // Handle 0 passes null to SetInsertMark instead of resolving an entry.
            if (0 == hNode)
            {
                browser.SetInsertMark(null, bAfter);
                return;
            }

            var node = InvBrowserEntry.FromHandle(hNode);
            browser.SetInsertMark(node, bAfter);
        }

        [MessageHandlerEx]
        void DragScroll(UInt64 browserId, Int32 x, Int32 y, BinaryWriter replies)
        {
            var browser = InvBrowserRoot.Find(browserId);
            if(null == browser)
            {
                return;
            }

            // Passes the coordinates to DragScroll as received, without the screen-to-local
            // conversion that DragOver applies. Replies whether the view scrolled.
            var bScrolled = browser.UI.DragScroll(new Point(x, y));

            replies.Write(bScrolled);
        }

        [MessageHandlerEx]
        void DragOver(ulong browserId, Int32 x, Int32 y, Int32 dropType)
        {
            var browser = InvBrowserRoot.Find(browserId);
            if (null == browser)
                return;

            // The screen point is converted into the browser UI's coordinates before OnDragOver
            // sees it.
            Point point = new Point(x, y);
			point = browser.UI.PointFromScreen(point);
            // The drop type arrives as an Int32 and is cast directly to BrowserDropType.
            browser.OnDragOver(point, (BrowserDropType)dropType);
        }
        #endregion

        #region Property methods

        [MessageHandlerEx]
        void GetScrollBarOffset(ulong browserId, bool bVertical, BinaryWriter replies)
        {
            var browser = InvBrowserRoot.Find(browserId);
            if (null == browser)
                return;

            // The UI's scroll offset for the chosen bar is cast to uint for the reply.
            var offset = browser.UI.GetScrollBarOffset(bVertical);
            replies.Write(((uint)offset));
        }

        [MessageHandlerEx]
        void SetScrollBarOffset(ulong browserId, uint nOffset, bool bVertical, BinaryWriter replies)
        {
            var browser = InvBrowserRoot.Find(browserId);
            if (null == browser)
                return;

            // Applies the requested offset and replies with the offset the UI returns, cast to
            // uint, which may differ from nOffset.
            var offset = browser.UI.SetScrollBarOffset(nOffset, bVertical);
            replies.Write(((uint)offset));
        }
        #endregion

        [MessageHandlerEx]
        void Dump(ulong browserId)
        {
        }

        #region Search Message Handlers
        [MessageHandlerEx]
        void StartSearch(ulong browserId)
        {
            var browser = InvBrowserRoot.Find(browserId);
            // Begins a search on the whole browser. Matching entries are then reported one at a
            // time through StartEntrySearch and SearchResultFound.
            browser.StartSearch();
        }

        /// <summary>
        /// Marks the browser as searching and prepares one entry for search results. If the entry
        /// has no search results below it yet, it and its grandparent are set up as search parents.
        /// If it does, its own IsSearchResult flag is cleared.
        /// </summary>
        [MessageHandlerEx]
        void StartEntrySearch(ulong hNode)
        {
            var entry = InvBrowserEntry.FromHandle(hNode);

            if (null == entry)
                return;

            var browser = entry.BrowserRoot;
            if (null == browser)
                return;

            // set the browser search status to ongoing search
            browser.SearchState = SearchStatus.Searching;
            // entry has no search result. it means it will be the search parent of other entry.
            if (!entry.HasChildSearchResult)
            {
                entry.StartSearch();

                // if grand parent node don't have search result, it becomes the search result
                var grandParent = entry.SecondAncestor;
                if (null != grandParent && !grandParent.HasChildSearchResult)
                    grandParent.StartSearch();
            }
            else
            {
                // The entry itself is the search result, it doesn't have to be marked as the search result
                entry.IsSearchResult = false;
            }
        }

        #endregion

        #region Set EditScope

        /// <summary>
        /// Registered by name, like the other raw handlers; the payload is parsed in SetEditScope.
        /// </summary>
        void _RegisterSetEditScope()
        {
            RegisterHandler("SetEditScope", SetEditScope);
        }

        /// <summary>
        /// Payload: browser id (read but not used here), entry handle, then a UInt32 edit-scope
        /// value.
        /// </summary>
        void SetEditScope(String messageName, BinaryReader inputs, BinaryWriter replies)
        {
            ulong browserRootId = inputs.ReadUInt64();
            var entryHandle = inputs.ReadUInt64();
            var bEditScope = inputs.ReadUInt32();

            var entry = InvBrowserEntry.FromHandle(entryHandle);

            // A value that Enum.IsDefined rejects leaves the entry's EditScope unchanged.
            if (!Enum.IsDefined(typeof(EditScopeEnum), bEditScope))
                return;

            entry.EditScope = (EditScopeEnum)bEditScope;
        }
        #endregion

        #region SearchResultFound

        void _RegisterSearchResultFound()
        {
            RegisterHandler("SearchResultFound", SearchResultFound);
        }


        /// <summary>
        /// Marks one entry as a search result. Payload: display text, entry handle, UInt16 result
        /// type. For name and exception-name matches, a UInt32 count of (index, length) pairs
        /// follows. A Nothing result returns before the highlight pairs would be read.
        /// </summary>
        void SearchResultFound(String messageName, BinaryReader inputs, BinaryWriter replies)
        {
            string text = inputs._ReadString();
            var entryHandle = inputs.ReadUInt64();
            UInt16 usResultType = inputs.ReadUInt16();

            // Enum.ToObject allows combined flag values, not only single named members.
            InvBrowserSearchResultType resultType = (InvBrowserSearchResultType)Enum.ToObject(typeof(InvBrowserSearchResultType), usResultType);

            if (InvBrowserSearchResultType.Nothing == resultType)
                return;

            int[,] indexAndLength = null;
            // Only these two result types carry highlight ranges. For every other type the stream
            // ends after the result type.
            if (InvBrowserSearchResultType.NodeName == resultType || InvBrowserSearchResultType.ExceptionName == resultType)
            {
                UInt32 length = inputs.ReadUInt32();
                indexAndLength = new int[length, 2];
                for (UInt32 i = 0; i < length; ++i)
                {
                    indexAndLength[i, 0] = inputs.ReadInt32();                        // index
                    // Each row stores the first and the last highlighted character index. For
                    // example, index 3 with length 4 becomes [3, 6].
                    indexAndLength[i, 1] = indexAndLength[i, 0] + inputs.ReadInt32() - 1;   // last index
                }
            }

            var entry = InvBrowserEntry.FromHandle(entryHandle);
            // Result types with bit 0x02 set also show the message text as the entry's extra
            // information.
            if (0x02 == (0x02 & (int)resultType))
            {
                entry.IsExtraInformationEnabled = true;
                entry.ExtraInformation = text;
            }

            entry.IsSearchResult = true;
            // OR-ing keeps result types from earlier messages for the same entry, so several match
            // kinds can add up on one entry.
            entry.SearchResultType |= resultType;

            // Highlight positions are replaced only when ranges were sent; otherwise the entry
            // keeps its previous ones.
            if (null != indexAndLength)
                entry.HighlightPosition = new TwoDimArray(indexAndLength);
        }
        #endregion

        #region FilterSearch & ExitSearchFilter Message Handler

        [MessageHandlerEx]
        void StopSearch(ulong browserId)
        {
            InvBrowserRoot browser = InvBrowserRoot.Find(browserId);
            // Ends the search with FinishSearch(true); CompleteSearch below calls the same method
            // with false.
            browser.FinishSearch(true);
        }

        [MessageHandlerEx]
        void CompleteSearch(ulong browserId)
        {
            InvBrowserRoot browser = InvBrowserRoot.Find(browserId);
            // Ends the search with FinishSearch(false), the counterpart of StopSearch.
            browser.FinishSearch(false);

        }

        [MessageHandlerEx]
        void ExitSearch(ulong browserId, bool bRebuildTree)
        {
            InvBrowserRoot browser = InvBrowserRoot.Find(browserId);
            // Leaves search mode; the flag tells EndSearch whether to rebuild the tree.
            browser.EndSearch(bRebuildTree);
        }

        #endregion

        #region ShowBreadCrumb Message Handler

        [MessageHandlerEx]
        void ShowBreadCrumb(ulong browserId, bool bShow)
        {
            InvBrowserRoot browser = InvBrowserRoot.Find(browserId);
            // Shows or hides the breadcrumb for this browser.
            browser.ShowBreadCrumb(bShow);
        }

        #endregion

        #region ShowTopSparator Message Handler

        [MessageHandlerEx]
        void ShowTopSeparator(ulong browserId, bool bShow)
        {
            // The tabbed control is found from the browser id; an unknown id is ignored.
            var ctrl = InvTabbedBrowserControl.FindWithBrowserId(browserId);
            if (null != ctrl)
            {
                ctrl.ShowTopSepartor(bShow);
            }
        }
        #endregion

        #region WantToHandleKeyboardEvent Message Handler

        /// <summary>
        /// Tells the host whether the browser wants a key press. The reply is an Int32 code plus a
        /// browser id. -1 and 0 mean no group or no active browser. 1 means the browser takes the
        /// key, and 0 means it does not.
        /// </summary>
        [MessageHandlerEx]
        void WantToHandleKeyboardEvent(ulong handleFocus, uint nVirtualKeyId, BinaryWriter replies)
        {
            // The focused window handle identifies the tab group, so the key goes to that group's
            // active browser.
            var group = InvTabbedBrowserControl.FindWithHwnd((Int64)handleFocus);

            if (null == group)
            {
                replies.Write(-1);
                replies.Write((ulong)0);
                return;
            }

            var root = group.ActiveBrowser;
            if (null != root)
            {
                // The browser claims the key while any label is being edited, and always claims
                // F2, the key that starts an edit.
                Key key = KeyInterop.KeyFromVirtualKey((int)nVirtualKeyId);
                if (null != root.ItemEditingLabel || key == Key.F2)
                {
                    replies.Write(1);
                }
                else
                {
                    replies.Write(0);
                }
                replies.Write(root.BrowserId);
                return;
            }
            replies.Write(-1);
            replies.Write((ulong)0);
        }
        #endregion

        #region GetItemRectParam

        /// <summary>
        /// Writes a rectangle as four Int32 values: left, top, right, bottom. The size is converted
        /// to GDI units first. Example: top-left (10, 20) with a GDI size of 100 x 30 gives 10, 20,
        /// 110, 50.
        /// </summary>
        private void WriteRectByGDISize(BinaryWriter replies, Point topLeft, Size size)
        {
            uint width;
            uint height;
            InterOper.WPFSizeToGDISize(size, out width, out height);
            // Casting to Int32 truncates fractional coordinates; the corners are not rounded.
            int nLeft = (Int32)topLeft.X;
            int nTop = (Int32)topLeft.Y;
            replies.Write(nLeft);
            replies.Write(nTop);
            replies.Write(nLeft + (Int32)width);
            replies.Write(nTop + (Int32)height);
        }

        /// <summary>
        /// Replies with the entry's rectangle in the GDI layout of WriteRectByGDISize. bTextOnly
        /// and bInScreen are passed to the UI to choose between the text area and the whole row,
        /// and between screen and local coordinates.
        /// </summary>
        [MessageHandlerEx]
        void GetItemRectParam(UInt64 hNode, bool bTextOnly, bool bInScreen, BinaryWriter replies)
        {
            var entry = InvBrowserEntry.FromHandle(hNode);
            if (null != entry)
            {
                Point topLeft = new Point();
                Size size = new Size();
                bool bGotRect = entry.BrowserRoot.UI.GetItemRect(entry, bTextOnly, bInScreen, ref topLeft, ref size);
                if (bGotRect)
                {
                    WriteRectByGDISize(replies, topLeft, size);
                    return;
                }
            }
            // Four Int32 zeros keep the reply the same 16-byte shape when the entry or its
            // rectangle cannot be found.
            replies.Write(0);
            replies.Write(0);
            replies.Write(0);
            replies.Write(0);
        }
        #endregion

        #region GetTreeRect Message Handler

        [MessageHandlerEx]
        void GetTreeRect(ulong browserId, BinaryWriter replies)
        {
            var root = InvBrowserRoot.Find(browserId);
            Point topLeft = new Point();
            Size size = new Size();
            // Reports the scroll content area of the browser UI in the same four-Int32 layout, or
            // four zeros when no rectangle is available.
            bool bGotRect = root.UI.GetScrollContentRect(ref topLeft, ref size);
            if (bGotRect)
            {
                WriteRectByGDISize(replies, topLeft, size);
                return;
            }
            replies.Write(0);
            replies.Write(0);
            replies.Write(0);
            replies.Write(0);
        }
        #endregion

        #region Helper methods for image mapping

        /// <summary>
        /// Converts a screen point to the browser's local WPF coordinates and replies with two
        /// doubles. An unknown browser replies (0, 0).
        /// </summary>
        [MessageHandlerEx]
        void ToRealCoordinate(ulong browserId, Int32 x, Int32 y, BinaryWriter replies)
        {
            var browser = InvBrowserRoot.Find(browserId);
            if (null == browser)
            {
                // The float zero is widened to double, so the reply is always two 8-byte values.
                replies.Write((double)0.0f);
                replies.Write((double)0.0f);
                return;
            }

            Point point = new Point(x, y);
            point = browser.UI.PointFromScreen(point);

            replies.Write(point.X);
            replies.Write(point.Y);
        }

        /// <summary>
        /// Reverse of ToRealCoordinate: local WPF coordinates in, screen coordinates out, again as
        /// two doubles.
        /// </summary>
        [MessageHandlerEx]
        void FromRealCoordinate(ulong browserId, double x, double y, BinaryWriter replies)
        {
            var browser = InvBrowserRoot.Find(browserId);
            if (null == browser)
            {
                replies.Write((double)0.0f);
                replies.Write((double)0.0f);
                return;
            }

            Point point = new Point(x, y);
            point = browser.UI.PointToScreen(point);

            replies.Write(point.X);
            replies.Write(point.Y);
        }
        #endregion

        #region BlueDot

        void _RegisterSetBlueDot()
        {
            RegisterHandler("SetBlueDot", SetBlueDot);
        }

        /// <summary>
        /// Payload: entry handle, title, UInt32 row count, then for each row its text, a UInt32
        /// link count, those link strings and a clickable flag. An unresolved handle returns before
        /// the rest of the payload is read.
        /// </summary>
        void SetBlueDot(String messageName, BinaryReader inputs, BinaryWriter replies)
        {
            ulong entryHandle = inputs.ReadUInt64();
            var entry = InvBrowserEntry.FromHandle(entryHandle);

            if (null == entry)
                return;

            string title = inputs._ReadString();

            uint nRows = inputs.ReadUInt32();

            // Zero rows with an empty title is the signal to remove the entry's blue dot.
            if(nRows == 0 && string.IsNullOrEmpty(title))
            {
                // Means Clear current blue dot
                entry.BlueDot = null;
            }
            else
            {
                InvBrowserBlueDot blueDot = new InvBrowserBlueDot();
                blueDot.Title = title;
                // Rows are added in stream order. Each row's links are read in full before its
                // clickable flag, which comes last in the row.
                for (uint i = 0; i < nRows; ++i)
                {
                    string textContent = inputs._ReadString();
                    uint nLinks = inputs.ReadUInt32();
                    List<string> actions = new List<string>();
                    for (uint j = 0; j < nLinks; ++j)
                    {
                        actions.Add(inputs._ReadString());
                    }

                    bool bRowClickable = inputs.ReadBoolean();

                    blueDot.Rows.Add(new InvBrowserBlueDotRow(textContent, actions, bRowClickable));
                }

                // The new blue dot replaces any earlier one as a whole; rows are never merged.
                entry.BlueDot = blueDot;
            }
        }

        #endregion

        #region Actions

        void _RegisterSetActions()
        {
            RegisterHandler("SetActions", SetActions);
        }
        /// <summary>
        /// Payload: entry handle, UInt32 count, then count pairs of a UInt32 action id and a
        /// clickable flag. The entry's action map is replaced with the ones received.
        /// </summary>
        void SetActions(String messageName, BinaryReader inputs, BinaryWriter replies)
        {
            ulong entryHandle = inputs.ReadUInt64();
            var entry = InvBrowserEntry.FromHandle(entryHandle);

            if (null == entry)
                return;

            uint nActions = inputs.ReadUInt32();
            Dictionary<BrowserActionId, BrowserActionState> actions = new Dictionary<BrowserActionId, BrowserActionState>();
            for(uint i = 0; i < nActions; ++i)
            {
                uint actionId = inputs.ReadUInt32();
                bool bClickable = inputs.ReadBoolean();
                // Ids that Enum.IsDefined rejects are skipped, but their flag has already been
                // read, so later pairs stay aligned. A repeated id keeps the last state sent.
                if (Enum.IsDefined(typeof(BrowserActionId), actionId))
                {
                    actions[(BrowserActionId)actionId] = new BrowserActionState(bClickable);
                }
            }

            entry.Actions = actions;
        }

		/// <summary>
		/// Clears the blue dot of every entry in one browser, including the RootEntry container.
		/// </summary>
		[MessageHandlerEx]
		void ClearAllBlueDots(ulong browserId)
		{
			var browser = InvBrowserRoot.Find(browserId);
			if(browser == null)
			{
				return;
			}

			// Walks the tree depth first with an explicit stack instead of recursion. Each entry
			// is visited once, and its children are pushed after its own blue dot is cleared.
			Stack<InvBrowserEntry> entryStack = new Stack<InvBrowserEntry>();
			entryStack.Push(browser.RootEntry);

			while(entryStack.Count > 0)
			{
				var entry = entryStack.Pop();
				entry.BlueDot = null;

				foreach(var childNode in entry.Items)
				{
					entryStack.Push(childNode);
				}
			}
		}
		#endregion
	}
}

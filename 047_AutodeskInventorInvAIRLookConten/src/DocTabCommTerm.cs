/*
 * Carries doc-tab traffic both ways over a message channel. The public methods send named messages
 * outward through _SendMessage, and some read a typed reply from the returned reader. Incoming
 * messages arrive either at the raw reader/writer handlers named in _RegisterHandlers or at the
 * methods marked MessageHandlerEx. Each handler finds its DocTabBar through the static registry
 * keyed by host-window handle, which Create fills and Destroy empties. An unknown handle is
 * ignored silently.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using Autodesk.Inventor.IPC;
using static Autodesk.Inventor.IPC.Utility;
using System.Transactions;

namespace Autodesk.Inventor.InvAIRLookContent
{
	internal class DocTabCommTerm : CommTermEx
	{
		public DocTabCommTerm(IMessageChannel outputTransfer) : base(outputTransfer)
		{
			Register();
			_RegisterHandlers();
		}

		/// <summary>
		/// Each sender passes arguments in the order the receiving side reads them. The nameof
		/// values make the method name the wire message name.
		/// </summary>
		public void ExecuteCommand(ulong hDocTabBar, string internalName) => _SendMessage(nameof(ExecuteCommand), hDocTabBar, internalName);
		public bool IsCommandEnabled(ulong hDocTabBar, string internalName) => _SendMessage(nameof(IsCommandEnabled), hDocTabBar, internalName).ReadBoolean();
		public bool IsCommandChecked(ulong hDocTabBar, string internalName) => _SendMessage(nameof(IsCommandChecked), hDocTabBar, internalName).ReadBoolean();
		public void CloseClicked(ulong hItem) => _SendMessage(nameof(CloseClicked), hItem);
		public void Clicked(ulong hItem, RibbonCommandContext source) => _SendMessage(nameof(Clicked), hItem, (int)source);
		/// <summary>
		/// The wire name here is "Active", not the method name, so renaming this method does not
		/// change the message.
		/// </summary>
		public void OnActive(ulong hTab, ulong hItemAct, ulong hItemDeact) => _SendMessage("Active", hTab, hItemAct, hItemDeact);
		public void MenuClose(ulong hItem) => _SendMessage(nameof(MenuClose), hItem);
		public void MenuSave(ulong hItem) => _SendMessage(nameof(MenuSave), hItem);
		public void MenuProperty(ulong hItem) => _SendMessage(nameof(MenuProperty), hItem);
		public int GetDocMinMaxState(ulong hItem) => _SendMessage(nameof(GetDocMinMaxState), hItem).ReadInt32();
		/// <summary>
		/// The message is sent as "GetItemEnabledState", which differs from the method name.
		/// </summary>
		public bool GetDocEnabledState(ulong hItem) => _SendMessage("GetItemEnabledState", hItem).ReadBoolean();
		public void ItemCountChange(int newCount) => _SendMessage(nameof(ItemCountChange), newCount);
		/// <summary>
		/// The reply is read in the fixed order bool, bitmap handle, allocator handle. The two
		/// handles are meant to be returned later through ReleaseThumbnailPreview.
		/// </summary>
		public bool GetDocThumbnailPreview(ulong hItem, int cx, int cy, [Out]out ulong hBitmap, [Out]out ulong ResourceAllocator)
		{
			var message = _SendMessage(nameof(GetDocThumbnailPreview), hItem, cx, cy);
			bool bOk = message.ReadBoolean();
			hBitmap = message.ReadUInt64();
			ResourceAllocator = message.ReadUInt64();
			return bOk;
		}
		public void ReleaseThumbnailPreview(ulong hBitmap, ulong ResourceAllocator) => _SendMessage(nameof(ReleaseThumbnailPreview), hBitmap, ResourceAllocator);
		public bool StartDrag(ulong hTab, DocItem docItem) 
		{
			// A null docItem is sent as item handle 0.
			return _SendMessage(nameof(StartDrag), hTab, docItem is null ? 0 : docItem.hItem).ReadBoolean();
		}
		public void LeftMouseClick(ulong hTab) => _SendMessage(nameof(LeftMouseClick), hTab);
		public void MouseDoubleClick(ulong hTab) => _SendMessage(nameof(MouseDoubleClick), hTab);
		public void RightMouseClick(ulong hTab, int index) => _SendMessage(nameof(RightMouseClick), hTab, index);

		/// <summary>
		/// Raw handlers receive the message name, an input reader and a reply writer. They must
		/// read inputs in exactly the order the sender wrote them.
		/// </summary>
		private void _RegisterHandlers() 
		{ 
			RegisterHandler("Create", Create);
			RegisterHandler("MoveItems", MoveItems);
			RegisterHandler("GetHighlightRect", GetHighlightRect);
			RegisterHandler("BeginDrop", BeginDrop);
			RegisterHandler("EndDrop", EndDrop);
			RegisterHandler("ReorderItems", ReorderItems);
			RegisterHandler("UIA_GetDocTabBarIndex", UIA_GetDocTabBarIndex);
			RegisterHandler("UIA_GetDocTabBarByIndex", UIA_GetDocTabBarByIndex);
			RegisterHandler("UIA_GetDocTabItemIndex", UIA_GetDocTabItemIndex);
			RegisterHandler("UIA_GetDocTabItemByIndex", UIA_GetDocTabItemByIndex);
			RegisterHandler("UIA_GetDragDropRect", UIA_GetDragDropRect);
			RegisterHandler("UIA_GetHitItemIndex", UIA_GetHitItemIndex);
		}
		/// <summary>
		/// The window handle is written as the reply and is also the key for DocTabBar.Find.
		/// Destroy and every later handler depend on that key.
		/// </summary>
		private void Create(string messageName, BinaryReader inputs, BinaryWriter replies)
		{
			var bar = new DocTabBar();
			var hostWindow = InterOper.CreateHostWindow("Document Tab", 0);
			hostWindow.RootVisual = bar;
			hostWindow.SizeToContent = SizeToContent.Height;
			replies.Write(hostWindow.Handle.ToInt64());

			ulong tag = (ulong)hostWindow.Handle.ToInt64();
			bar.Handle = tag;
			DocTabBar.Add(tag, bar);
		}
		[MessageHandlerEx]
		private void Destroy(ulong hTab)
		{
			// The root visual is detached before the source is disposed. The registry entry is
			// removed even when no window is found for the handle.
			var hostWindow = HwndSource.FromHwnd((IntPtr)hTab);
			if (hostWindow is not null)
			{
				hostWindow.RootVisual = null;
				hostWindow.Dispose();
				InterOper.DestroyHostWindow(hostWindow);
			}
			DocTabBar.Remove(hTab);
		}
		[MessageHandlerEx]
		private void AddItem(ulong hTab, uint nMask, ulong hItem, string fileName, string project, string displayName,
			string filePath, string fullPath, string lodName, int nIndex, string typeName)
		{
			// AddItem and SetItem build the same DocTabItemData from the message fields and differ
			// only in calling AddDoc or SetDoc.
			_With(hTab, bar =>
			{
				var data = new DocTabItemData
				{
					hItem = hItem,
					mask = nMask,
					FileName = fileName,
					Project = project,
					DisplayName = displayName,
					FilePath = filePath,
					FullPath = fullPath,
					LODName = lodName,
					WindowIndex = nIndex,
					TypeName = typeName
				};
				bar.AddDoc(data);
			});
		}
		[MessageHandlerEx]
		private void SetItem(ulong hTab, uint nMask, ulong hItem, string fileName, string project, string displayName,
			string filePath, string fullPath, string lodName, int nIndex, string typeName)
		{
			_With(hTab, bar =>
			{
				var data = new DocTabItemData
				{
					hItem = hItem,
					mask = nMask,
					FileName = fileName,
					Project = project,
					DisplayName = displayName,
					FilePath = filePath,
					FullPath = fullPath,
					LODName = lodName,
					WindowIndex = nIndex,
					TypeName = typeName
				};
				bar.SetDoc(data);
			});
		}
		[MessageHandlerEx]
		private void DeleteItem(ulong hTab, ulong hItem)
		{
			// Item 0 makes this entry cover every item on this bar for ActivateDocItem, for as
			// long as the using scope lasts.
			using var blocker = new DocTabRecursiveMessageBlocker(hTab, 0, EDocTabActionCode.ActivateDocItem);
			_With(hTab, bar =>
			{
				bar.RemoveDoc(hItem);
			});
		}

		private void MoveItems(string messageName, BinaryReader inputs, BinaryWriter replies)
		{
			// The wire format is: source bar, target bar, count, then count item handles. The move
			// goes through the static MoveDocs because it spans two bars.
			ulong hFrom = inputs.ReadUInt64();
			ulong hTo = inputs.ReadUInt64();
			int count = inputs.ReadInt32();
			var hItems = new List<ulong>();
			for (int i = 0; i < count; ++i)
				hItems.Add(inputs.ReadUInt64());
			DocTabBar.MoveDocs(hFrom, hTo, hItems);
		}
		[MessageHandlerEx]
		private void ShowItem(ulong hTab, ulong hItem, bool bShow)
		{
			_With(hTab, bar =>
			{
				var item = bar.HandleToDocItem(hItem);
				if (item is not null)
					item.IsVisible = bShow;
			});
		}
		[MessageHandlerEx]
		private void ActivateItem(ulong hTab, ulong hItem)
		{
			// This entry covers only this item's ActivateDocItem while the activation runs.
			using var blocker = new DocTabRecursiveMessageBlocker(hTab, hItem, EDocTabActionCode.ActivateDocItem);
			_With(hTab, bar =>
			{
				bar.ActivateDoc(hItem);
				var item = bar.HandleToDocItem(hItem);
				// Activating an item also clears its minimized flag.
				if (item is not null)
					item.IsMinimized = false;
			});
		}
		[MessageHandlerEx]
		private void DeactivateItem(ulong hTab, ulong hItem)
		{
			_With(hTab, bar =>
			{
				bar.DeactivateDoc(hItem);
			});
		}
		[MessageHandlerEx]
		private void MinimizeItem(ulong hTab, ulong hItem)
		{
			_With(hTab, bar =>
			{
				var item = bar.HandleToDocItem(hItem);
				if (item is not null)
					item.IsMinimized = true;
			});
		}
		[MessageHandlerEx]
		private void SetActiveScope(ulong hTab, ulong hItem, uint eScope)
		{
			_With(hTab, bar =>
			{
				var item = bar.HandleToDocItem(hItem);
				if (item is not null)
					bar.SetActiveScope(item, eScope);
			});
		}

		[MessageHandlerEx]
		private void ActivateNext(ulong hTab, ulong hItem, bool bNext)
		{
			_With(hTab, bar =>
			{
				bar.NavigateToNext(bNext);
			});
		}

		[MessageHandlerEx]
		private void GetAllItems(ulong hTab, BinaryWriter replies)
		{
			_With(hTab, x =>
			{
				// The reply is the count followed by every handle. All is used only to visit each
				// element, since the lambda always returns true.
				replies.Write(x.TabsMem.Count);
				x.TabsMem.All(y =>
				{
					replies.Write(y.hItem);
					return true;
				});
			});
		}

		[MessageHandlerEx]
		private void GetAllDocItems(ulong hTab, BinaryWriter replies)
		{
			_With(hTab, x =>
			{
				var items = new List<DocItem>();
				for (int i = 0; i < x.TabsMem.Count; ++i)
				{
					// Only draggable items are included, so the count written matches the handles
					// that follow.
					if (x.TabsMem[i].IsDragable)
						items.Add(x.TabsMem[i]);
				}
				replies.Write(items.Count);
				items.All(y =>
				{
					replies.Write(y.hItem);
					return true;
				});
			});
		}

		[MessageHandlerEx]
		private void GetItemCount(ulong hTab, BinaryWriter replies)
		{
			_With(hTab, x => replies.Write(x.DocCount));
		}
		[MessageHandlerEx]
		private void DeleteAllItems(ulong hTab)
		{
			// This clears TabsMem directly instead of going through RemoveDoc.
			_With(hTab, x => x.TabsMem.Clear());
		}
		[MessageHandlerEx]
		private void GetActiveItem(ulong hTab, BinaryWriter replies)
		{
			_With(hTab, x =>
			{
				var item = x.ActiveItem;
				// A handle of 0 tells the caller that no item is active.
				if (item is null)
					replies.Write((ulong)0);
				else
					replies.Write(item.hItem);
			});
		}

		private void ReorderItems(string messageName, BinaryReader inputs, BinaryWriter replies)
		{
			// The wire format is: bar handle, count, then the item handles in their new order.
			ulong hTab = inputs.ReadUInt64();
			int count = inputs.ReadInt32();
			var items = new List<ulong>();
			for (int i = 0; i < count; ++i)
				items.Add(inputs.ReadUInt64());
			_With(hTab, x =>
			{
				x.ReorderTabs(items);
			});
		}
		/// <summary>
		/// Only the size is converted to GDI units. The point is truncated as it is. The reply is
		/// left, top, right, bottom; for example, (10.7, 5) with size 100x20 gives 10, 5, 110, 25.
		/// </summary>
		private void WriteRectByGDISize(BinaryWriter replies, Point topLeft, Size size)
		{
			InterOper.WPFSizeToGDISize(size, out uint w, out uint h);
			int x = (int)topLeft.X;
			int y = (int)topLeft.Y;
			replies.Write(x);
			replies.Write(y);
			replies.Write(x + (int)w);
			replies.Write(y + (int)h);
		}
		private void GetHighlightRect(string messageName, BinaryReader inputs, BinaryWriter replies)
		{
			ulong hTab = inputs.ReadUInt64();
			int count = inputs.ReadInt32();
			var hItems = new List<ulong>();
			for (int i = 0; i < count; ++i)
				hItems.Add(inputs.ReadUInt64());
			int GDIX = inputs.ReadInt32();
			int GDIY = inputs.ReadInt32();
			// The GDI coordinates are passed to the bar unconverted. The reply is a bool, followed
			// by a rectangle only when it is true.
			var pt = new Point(GDIX, GDIY);
			Point topLeft = new Point();
			Size size = new Size();
			bool got = false;
			_With(hTab, bar => got = bar.GetHighlightRect(hItems, pt, ref topLeft, ref size));
			replies.Write(got);
			if (got)
				WriteRectByGDISize(replies, topLeft, size);
		}
		private void BeginDrop(string messageName, BinaryReader inputs, BinaryWriter replies)
		{
			// BeginDrop and EndDrop share the wire format used by ReorderItems: bar handle, count,
			// then handles.
			ulong hTab = inputs.ReadUInt64();
			int count = inputs.ReadInt32();
			var hItems = new List<ulong>();
			for (int i = 0; i < count; ++i)
				hItems.Add(inputs.ReadUInt64());
			_With(hTab, bar => bar.BeginDrop(hItems));
		}
		private void EndDrop(string messageName, BinaryReader inputs, BinaryWriter replies)
		{
			ulong hTab = inputs.ReadUInt64();
			int count = inputs.ReadInt32();
			var hItems = new List<ulong>();
			for (int i = 0; i < count; ++i)
				hItems.Add(inputs.ReadUInt64());
			_With(hTab, bar => bar.EndDrop(hItems));
		}
		[MessageHandlerEx]
		private void GetDragPoint(ulong hTab, BinaryWriter replies)
		{
			_With(hTab, bar =>
			{
				var pt = bar.GetDragPoint();
				replies.Write((int)pt.X);
				replies.Write((int)pt.Y);
			});
		}
		/// <summary>
		/// When the handle is not registered, func never runs. Callers that write a reply
		/// afterwards therefore send their default values.
		/// </summary>
		private void _With(ulong hTab, Action<DocTabBar> func)
		{
			var bar = DocTabBar.Find(hTab);
			if (bar is not null)
				func(bar);
		}
		private void _WithItem(ulong hItem, Action<DocTabBar> func)
		{
			// This finds the bar that owns an item, rather than looking it up by bar handle.
			DocTabBar.FindItem(hItem, out DocTabBar bar);
			if (bar is not null)
				func(bar);
		}

		private void UIA_GetDocTabBarIndex(string messageName, BinaryReader inputs, BinaryWriter replies)
		{ 
			var hTab = inputs.ReadUInt64();
			var index = DocTabBar.UIA_GetDocTabBarIndex(hTab);
			replies.Write(index);
		}

		private void UIA_GetDocTabBarByIndex(string messageName, BinaryReader inputs, BinaryWriter replies)
		{
			var index = inputs.ReadInt32();
			var hTab = DocTabBar.UIA_GetDocTabBarByIndex(index);
			replies.Write(hTab);
		}

		private void UIA_GetDocTabItemIndex(string messageName, BinaryReader inputs, BinaryWriter replies)
		{
			ulong hTab = inputs.ReadUInt64();
			ulong hItem = inputs.ReadUInt64();
			int index = -1;
			_With(hTab, bar =>
			{
				// The raw item index is passed through UIA_IndexSkipMyHome before it is sent. It
				// stays -1 if the bar is unknown.
				index = bar.UIA_GetDocTabItemIndex(hItem);
				index = bar.UIA_IndexSkipMyHome(index);
			});
			replies.Write(index);
		}

		private void UIA_GetDocTabItemByIndex(string messageName, BinaryReader inputs, BinaryWriter replies)
		{
			ulong hTab = inputs.ReadUInt64();
			int index = inputs.ReadInt32();
			ulong hItem = 0;
			_With(hTab, bar =>
			{
				// The incoming index is first mapped back with UIA_IndexWithMyHome, which reverses
				// the adjustment made in UIA_GetDocTabItemIndex. The reply is 0 if the bar is
				// unknown.
				index = bar.UIA_IndexWithMyHome(index);
				hItem = bar.UIA_GetDocTabItemByIndex(index);
			});
			replies.Write(hItem);
		}

		private void UIA_GetDragDropRect(string messageName, BinaryReader inputs, BinaryWriter replies)
		{
			ulong hTab = inputs.ReadUInt64();
			ulong hItem = inputs.ReadUInt64();
			Point topLeft = new Point();
			Size size = new Size();
			bool got = false;
			// The bar is queried on the application dispatcher thread. Invoke is synchronous, so
			// got, topLeft and size are set before the reply is written.
			Application.Current.Dispatcher.Invoke(() => 
				_With(hTab, bar => got = bar.UIA_GetDragDropRect(hItem, ref topLeft, ref size))
				);
			replies.Write(got);
			if (got)
			{
				int left = 0, top = 0;
				// Unlike WriteRectByGDISize, this converts the point to GDI units as well as the
				// size.
				InterOper.WPFPointToGDIPoint(topLeft, out left, out top);
				InterOper.WPFSizeToGDISize(size, out uint w, out uint h);
				replies.Write(left);
				replies.Write(top);
				replies.Write(left + (int)w);
				replies.Write(top + (int)h);
			}
		}

		private void UIA_GetHitItemIndex(string messageName, BinaryReader inputs, BinaryWriter replies)
		{ 
			ulong hTab = inputs.ReadUInt64();
			int GDIX = inputs.ReadInt32();
			int GDIY = inputs.ReadInt32();
			// The point is converted from GDI to WPF units before hit-testing. The reply is a
			// bool, followed by the index only on a hit.
			Point pt = InterOper.GDIPointToWPFPoint(GDIX, GDIY);
			int index = -1;
			Application.Current.Dispatcher.Invoke(() =>
				_With(hTab, bar => index = bar.UIA_GetHitItemIndex(pt))
				);
			replies.Write(index != -1);
			if (index != -1)
				replies.Write(index);
		}

		/// <summary>
		/// The index is returned unchanged if the bar is not registered.
		/// </summary>
		private int UIA_IndexSkipMyHome(ulong hTab, int index)
		{
			_With(hTab, bar => index = bar.UIA_IndexSkipMyHome(index));
			return index;
		}

		public void UIA_PostReorderEvent(ulong hTab, int oldIndex, int newIndex)
		{
			// Both indices are adjusted before sending, so the receiver sees the same numbering
			// that UIA_GetDocTabItemIndex reports.
			_SendMessage(nameof(UIA_PostReorderEvent), hTab, UIA_IndexSkipMyHome(hTab, oldIndex), UIA_IndexSkipMyHome(hTab, newIndex));
		}

	}
}

/*
 * Exposes UI Automation providers from a form, a DevExpress tree list and its column chooser, and
 * reports user actions on them as custom automation events; the tree list and chooser list box
 * also have Automation* methods that perform the same actions from code. Each control builds its
 * provider only when its window is asked for the UIA root object, keeps it in Provider, and raises
 * events only once Provider is set. Tree list events are strings such as
 * "MouseDown:Left:None:3,2", where the row is the node Id and the column is the AbsoluteIndex,
 * with -1 meaning none. The Automation* methods take those same indices.
 */
using System;

namespace DallaNo
{
	public class GBForm : System.Windows.Forms.Form
	{
		public GBForm()
		{
			base.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
		}

		/// <summary>
		/// Stays null until the first root-object request reaches WndProc, so SendUiaInvokeEvent
		/// does nothing before then.
		/// </summary>
		protected Autodesk.LorsaLio.UiaAccessibleObjectBase Provider { get; set; }

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// 61 is WM_GETOBJECT and -25 is UiaRootObjectId; each such request builds a fresh
			// provider, replacing the stored one, and returns without calling base. All other
			// messages go to the base handler.
			if (m.Msg == 61)
			{
				if (m.LParam.ToInt64() == -25)
				{
					Provider = new Autodesk.LorsaLio.GBFormAccessibleObject(this);
					m.Result = Autodesk.LorsaLio.UiaCoreProviderApi.UiaReturnRawElementProvider(Handle, m.WParam, m.LParam, Autodesk.LorsaLio.ElementProxy.StaticWrap(Provider));
					return;
				}
			}

			base.WndProc(ref m);
		}

		/// <summary>
		/// Raises an Invoke event that names the button by its Text and Name. It does nothing if
		/// the button is null, no UIA client is listening, or no provider exists yet.
		/// </summary>
		protected void SendUiaInvokeEvent(System.Windows.Forms.Button button)
		{
			if (button != null && Autodesk.LorsaLio.UiaCoreProviderApi.UiaClientsAreListening() && Provider != null)
			{
				var info = Autodesk.LorsaLio.ElementInfoHelper.GetAutomationElementInfoFromHandle(button.Handle, Handle);
				info.Name = button.Text;
				info.AutomationId = button.Name;
				Autodesk.LorsaLio.ElementInfoHelper.RaiseCustomAutomationEvent(Provider, Autodesk.Ipc.Interop.UiaConstants.UiaEventId.UIA_Invoke_InvokedEventId, null, info);
			}
		}
	}

	public class GBTreeList : DevExpress.XtraTreeList.TreeList
	{
		public GBTreeList()
		{
			base.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
		}

		public Autodesk.LorsaLio.UiaAccessibleObjectBase Provider { get; set; }
		/// <summary>
		/// Set only while AutomationSetCellValue runs; RaiseCellValueChanged reads it to rebuild
		/// the event arguments.
		/// </summary>
		protected bool IsUiaReplaying = false;

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			if (m.Msg == 61)
			{
				if (m.LParam.ToInt64() == -25)
				{
					Provider = new Autodesk.LorsaLio.GBTreeListAccessibleObject(this);
					m.Result = Autodesk.LorsaLio.UiaCoreProviderApi.UiaReturnRawElementProvider(Handle, m.WParam, m.LParam, Autodesk.LorsaLio.ElementProxy.StaticWrap(Provider));
					return;
				}
			}

			base.WndProc(ref m);
		}

		/// <summary>
		/// Returns the screen point at the centre of a row's indicator (row -1 off), a column
		/// header (row -1), or a cell (both set). If both are -1 it returns the control's own
		/// origin in screen coordinates. Example: row bounds X=0, Y=40, Height=20 and indicator
		/// width 20 give the client point (10,50).
		/// </summary>
		public virtual System.Drawing.Point AutomationGetNodeCenterPosition(int idxRow, int idxColumn)
		{
			int x = 0;
			int y = 0;

			if ((idxColumn != -1) || (idxRow != -1))
			{
				if (idxColumn == -1)
				{
					DevExpress.XtraTreeList.Nodes.TreeListNode node = FindNodeByID(idxRow);

					if (node == null)
					{
						throw new ArgumentException("wrong arguements");
					}
					MakeNodeVisible(node);
					// Layout is recalculated after scrolling the node into view so that RowsInfo
					// describes the current scroll position.
					ViewInfo.CalcViewInfo();
					DevExpress.XtraTreeList.ViewInfo.RowInfo rowInfo = ViewInfo.RowsInfo[node];
					if (rowInfo == null)
					{
						throw new ArgumentException("wrong arguements");
					}
					x = rowInfo.Bounds.X + ViewInfo.ViewRects.IndicatorWidth / 2;
					y = rowInfo.Bounds.Y + (rowInfo.Bounds.Height / 2);
				}
				else if (idxRow == -1)
				{
					DevExpress.XtraTreeList.Columns.TreeListColumn column = null;

					// Columns are matched by AbsoluteIndex, the same number that the mouse and
					// cell events report.
					foreach (DevExpress.XtraTreeList.Columns.TreeListColumn col in Columns)
					{
						if (col.AbsoluteIndex == idxColumn)
						{
							column = col;
							break;
						}
					}
					if (column == null)
					{
						throw new ArgumentException("wrong arguements");
					}
					MakeColumnVisible(column);
					ViewInfo.CalcViewInfo();
					DevExpress.XtraTreeList.ViewInfo.ColumnInfo columnInfo = ViewInfo.ColumnsInfo[column];
					if (columnInfo == null)
					{
						throw new ArgumentException("wrong arguements");
					}
					x = columnInfo.Bounds.X + (columnInfo.Bounds.Width / 2);
					// The header y is half the column panel height below the header top, not half
					// of the column bounds.
					y = columnInfo.Bounds.Y + ViewInfo.ColumnPanelHeight / 2;
				}
				else
				{
					DevExpress.XtraTreeList.Nodes.TreeListNode node = FindNodeByID(idxRow);
					if (node == null)
					{
						throw new ArgumentException("wrong arguements");
					}
					MakeNodeVisible(node);
					DevExpress.XtraTreeList.Columns.TreeListColumn column = null;

					foreach (DevExpress.XtraTreeList.Columns.TreeListColumn col in Columns)
					{
						if (col.AbsoluteIndex == idxColumn)
						{
							column = col;
							break;
						}
					}
					if (column == null)
					{
						throw new ArgumentException("wrong arguements");
					}
					MakeColumnVisible(column);
					ViewInfo.CalcViewInfo();
					DevExpress.XtraTreeList.ViewInfo.RowInfo rowInfo = ViewInfo.RowsInfo[node];
					if (rowInfo == null)
					{
						throw new ArgumentException("wrong arguements");
					}
					// The cell is looked up inside the row info, so both the node and the column
					// must already be visible.
					var cellInfo = rowInfo[column];
					if (cellInfo == null)
					{
						throw new ArgumentException("wrong arguements");
					}
					x = cellInfo.Bounds.X + (cellInfo.Bounds.Width / 2);
					y = cellInfo.Bounds.Y + (cellInfo.Bounds.Height / 2);
				}
			}

			return PointToScreen(new System.Drawing.Point(x, y));
		}

		/// <summary>
		/// Finds the node by Id and the column by AbsoluteIndex, scrolls both into view, then sets
		/// the value. It throws ArgumentException if either lookup fails.
		/// </summary>
		public virtual void AutomationSetCellValue(int idxRow, int idxColumn, string value)
		{
			// The flag is cleared on every exit, including when a lookup below throws.
			IsUiaReplaying = true;
			try
			{
			DevExpress.XtraTreeList.Nodes.TreeListNode node = FindNodeByID(idxRow);

			if (node == null)
			{
				throw new ArgumentException("wrong arguements");
			}
			MakeNodeVisible(node);
			DevExpress.XtraTreeList.Columns.TreeListColumn column = null;

			foreach (DevExpress.XtraTreeList.Columns.TreeListColumn col in Columns)
			{
				if (col.AbsoluteIndex == idxColumn)
				{
					column = col;
					break;
				}
			}
			if (column == null)
			{
				throw new ArgumentException("wrong arguements");
			}
			MakeColumnVisible(column);
			ViewInfo.CalcViewInfo();
			SetRowCellValue(node, column, value);
			}
			finally
			{
				IsUiaReplaying = false;
			}
		}

		/// <summary>
		/// Value must be a NodeChangeTypeEnum name such as "Expand", the name that RaiseNodeChanged
		/// writes; Enum.Parse throws on any other text. The node is only expanded or collapsed when
		/// its state differs, and any other change type just scrolls it into view.
		/// </summary>
		public virtual void AutomationSetNodeChangeType(int idxRow, string value)
		{
			DevExpress.XtraTreeList.Nodes.TreeListNode node = FindNodeByID(idxRow);
			if (node == null)
			{
				throw new ArgumentException("wrong arguements");
			}
			MakeNodeVisible(node);
			DevExpress.XtraTreeList.NodeChangeTypeEnum newValue = (DevExpress.XtraTreeList.NodeChangeTypeEnum)Enum.Parse(typeof(DevExpress.XtraTreeList.NodeChangeTypeEnum), value);
			if ((false == node.Expanded) && (DevExpress.XtraTreeList.NodeChangeTypeEnum.Expand == newValue))
			{
				node.Expand(false);
				return;
			}
			if (node.Expanded && (newValue == DevExpress.XtraTreeList.NodeChangeTypeEnum.Collapse))
			{
				node.Collapse(false);
			}
		}

		/// <summary>
		/// With bands shown the stock band form is used; otherwise the chooser form raises its own
		/// automation events.
		/// </summary>
		protected override DevExpress.XtraTreeList.TreeListCustomizationForm CreateCustomizationForm()
		{
			if (this.ActualShowBands)
				return new DevExpress.XtraTreeList.TreeListBandCustomizationForm(this);
			else
				return new GBTreeListCustomizationForm(this, Handler);
		}

		/// <summary>
		/// Hit-tests the mouse point. A cell reports both row and column, a row indent only the
		/// row, and a column header only the column; any other hit raises nothing. Example: left
		/// button on node 3, column 2, with no modifier keys gives "MouseDown:Left:None:3,2".
		/// </summary>
		private void RaiseUiaMouseEvent(string mouseEvent, System.Windows.Forms.MouseEventArgs e)
		{
			if (Autodesk.LorsaLio.UiaCoreProviderApi.UiaClientsAreListening() && Provider != null)
			{
				DevExpress.XtraTreeList.TreeListHitInfo tlInfo = CalcHitInfo(new System.Drawing.Point(e.X, e.Y));
				int row = -1;
				int column = -1;
				if (tlInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Cell)
				{
					row = tlInfo.Node.Id;
					column = tlInfo.Column.AbsoluteIndex;
				}
				else if (tlInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.RowIndent)
				{
					row = tlInfo.Node.Id;
				}
				else if (tlInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Column)
				{
					column = tlInfo.Column.AbsoluteIndex;
				}
				else
				{
					return;
				}

				string eventId = String.Format("{0}:{1}:{2}:{3},{4}",
						mouseEvent,
						e.Button,
						ModifierKeys,
						row,
						column);
				var info = Autodesk.LorsaLio.ElementInfoHelper
					.GetAutomationElementInfoFromHandle(Handle, System.IntPtr.Zero);

				Autodesk.LorsaLio.ElementInfoHelper.RaiseCustomAutomationEvent(
						Provider,
						Autodesk.Ipc.Interop.UiaConstants.UiaPropertyId.UIA_ValueValuePropertyId,
						eventId,
						info);
			}
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDown(e);
			RaiseUiaMouseEvent("MouseDown", e);
		}


		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp(e);
			RaiseUiaMouseEvent("MouseUp", e);
		}

		/// <summary>
		/// Double clicks raise no automation event here.
		/// </summary>
		protected override void OnMouseDoubleClick(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
		}

		/// <summary>
		/// Base handlers run first. Only expand and collapse changes are reported, for example
		/// "NodeChanged:Collapse:7,-1", where the column is always -1.
		/// </summary>
		protected override void RaiseNodeChanged(DevExpress.XtraTreeList.NodeChangedEventArgs e)
		{
			base.RaiseNodeChanged(e);
			if (e.ChangeType == DevExpress.XtraTreeList.NodeChangeTypeEnum.Collapse ||
					e.ChangeType == DevExpress.XtraTreeList.NodeChangeTypeEnum.Expand)
			{
				if (Autodesk.LorsaLio.UiaCoreProviderApi.UiaClientsAreListening() && Provider != null)
				{
					var info = Autodesk.LorsaLio.ElementInfoHelper
						.GetAutomationElementInfoFromHandle(Handle, System.IntPtr.Zero);

					string eventId = "NodeChanged:" + e.ChangeType.ToString() + ":" + e.Node.Id.ToString() + ",-1";
					Autodesk.LorsaLio.ElementInfoHelper.RaiseCustomAutomationEvent(
							Provider,
							Autodesk.Ipc.Interop.UiaConstants.UiaPropertyId.UIA_ValueValuePropertyId,
							eventId,
							info);
				}
			}
		}

		/// <summary>
		/// While replaying, the arguments are rebuilt with true as the fourth constructor argument;
		/// otherwise they pass through unchanged.
		/// </summary>
		protected override void RaiseCellValueChanged(DevExpress.XtraTreeList.CellValueChangedEventArgs e)
		{
			if (IsUiaReplaying)
				base.RaiseCellValueChanged(new DevExpress.XtraTreeList.CellValueChangedEventArgs(e.Column, e.Node, e.Value, true));
			else
				base.RaiseCellValueChanged(e);

			// The check reads the original e, not the rebuilt arguments.
			if (e.ChangedByUser && Autodesk.LorsaLio.UiaCoreProviderApi.UiaClientsAreListening() && Provider != null)
			{
				var info = Autodesk.LorsaLio.ElementInfoHelper
					.GetAutomationElementInfoFromHandle(Handle, Handle);
				int row = e.Node.Id;
				int column = e.Column.AbsoluteIndex;

				// The reported value is read back from the row with GetRowCellValue rather than
				// taken from e.Value.
				string eventId = String.Format("CellValueChanged:{0}:{1},{2}", GetRowCellValue(e.Node, e.Column), row, column);
				Autodesk.LorsaLio.ElementInfoHelper.RaiseCustomAutomationEvent(
						Provider,

						Autodesk.Ipc.Interop.UiaConstants.UiaPropertyId.UIA_ValueValuePropertyId,
						eventId,
						info);
			}
		}
	}

	public class GBTreeListCustomizationForm : DevExpress.XtraTreeList.TreeListCustomizationForm
	{
		public GBTreeListCustomizationForm(DevExpress.XtraTreeList.TreeList treeList, DevExpress.XtraTreeList.Handler.TreeListHandler handler) :
			base(treeList, handler)
		{
			base.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
		}

		/// <summary>
		/// Swaps in the list box that has automation support.
		/// </summary>
		protected override DevExpress.XtraEditors.Customization.CustomizationListBoxBase CreateCustomizationListBox()
		{
			return new GBTreeListCustomizationListBox(this);
		}

		/// <summary>
		/// Before the form closes, raises an Invoke event on the owning tree list's provider, using
		/// the element found under the current mouse position. It is skipped when the tree list is
		/// not a GBTreeList or has no provider.
		/// </summary>
		protected override void OnFormClosing(System.Windows.Forms.FormClosingEventArgs e)
		{
			if (Autodesk.LorsaLio.UiaCoreProviderApi.UiaClientsAreListening())
			{
				var treeList = TreeList as GBTreeList;

				if (treeList != null && treeList.Provider != null)
				{
					var info = Autodesk.LorsaLio.ElementInfoHelper
						.GetAutomationElementInfoFromPoint(System.Windows.Forms.Control.MousePosition.X, System.Windows.Forms.Control.MousePosition.Y, TreeList.Handle);
					Autodesk.LorsaLio.ElementInfoHelper.RaiseCustomAutomationEvent(
							treeList.Provider,
							Autodesk.Ipc.Interop.UiaConstants.UiaEventId.UIA_Invoke_InvokedEventId,
							null,
							info);
				}
			}
			base.OnFormClosing(e);
		}
	}

	public class GBTreeListCustomizationListBox : DevExpress.XtraTreeList.TreeListCustomizationListBox
	{
		public GBTreeListCustomizationListBox(DevExpress.XtraTreeList.TreeListCustomizationForm form) : base(form)
		{
			base.AccessibleRole = System.Windows.Forms.AccessibleRole.List;
		}

		protected Autodesk.LorsaLio.UiaAccessibleObjectBase Provider { get; set; }

		protected bool IsUiaReplaying = false;

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			if (m.Msg == 61)
			{
				if (m.LParam.ToInt64() == -25)
				{
					Provider = new Autodesk.LorsaLio.GBListBoxAccessibleObject(this);
					m.Result = Autodesk.LorsaLio.UiaCoreProviderApi.UiaReturnRawElementProvider(Handle, m.WParam, m.LParam, Autodesk.LorsaLio.ElementProxy.StaticWrap(Provider));
					return;
				}
			}

			base.WndProc(ref m);
		}

		/// <summary>
		/// By C# overload resolution, a call that passes a GBTreeListCustomizationForm, as
		/// CreateCustomizationListBox does, binds here. This constructor does not set
		/// AccessibleRole.
		/// </summary>
		public GBTreeListCustomizationListBox(GBTreeListCustomizationForm form) : base(form)
		{
		}

		/// <summary>
		/// Picks the first item whose Caption matches exactly. It throws ArgumentException if no
		/// item matches or the item cannot be pressed, then shows it as DoShowItem does.
		/// </summary>
		public virtual void AutomationDoShowItem(string caption)
		{
			DevExpress.XtraTreeList.Columns.TreeListColumn column = null;

			foreach (var item in Items)
			{
				var itm = item as DevExpress.XtraTreeList.Columns.TreeListColumn;
				if (itm != null && itm.Caption == caption)
				{
					column = itm;
					break;
				}
			}
			if (column == null ||
					!CanPressItem(column))
			{
				throw new ArgumentException("wrong arguements");
			}

			DoShowItem(column);
		}

		/// <summary>
		/// Items that are missing or cannot be pressed are ignored. Otherwise "DoShowItem:" plus
		/// the column caption is raised before the base handler processes the double click.
		/// </summary>
		protected override void OnMouseDoubleClick(System.Windows.Forms.MouseEventArgs e)
		{
			var item = ItemByPoint(e.Location);

			if (item == null || !CanPressItem(item))
			{
				return;
			}
			string eventId = "DoShowItem:" +
				(item as DevExpress.XtraTreeList.Columns.TreeListColumn).Caption;
			var info = Autodesk.LorsaLio.ElementInfoHelper
				.GetAutomationElementInfoFromHandle(Handle, System.IntPtr.Zero);

			Autodesk.LorsaLio.ElementInfoHelper.RaiseCustomAutomationEvent(
					Provider,
					Autodesk.Ipc.Interop.UiaConstants.UiaPropertyId.UIA_ValueValuePropertyId,
					eventId,
					info);

			base.OnMouseDoubleClick(e);
		}

		/// <summary>
		/// Only defers to the base behaviour.
		/// </summary>
		protected override void DoShowItem(object item)
		{
			base.DoShowItem(item);
		}
	}
}

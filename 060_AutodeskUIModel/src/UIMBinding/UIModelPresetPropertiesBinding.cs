/*
 * Binds UI model items to property records (IPersistDepot) in both directions: Update reads a
 * record into an item, and UpdateSource writes the item's state back. A static registry maps item
 * types to factories; Create picks the factory for an item's type, and the factory builds the
 * binding and attaches the item through InitBinding. CreateDefaultBindings stores a one-binding
 * collection under an item's "Bindings" value. The panel-level FindOnSubject gathers every binding
 * whose SourceId matches, and BindToPropertyObject runs Update on each of them. Booleans travel as
 * "0"/"1" text and integers as decimal text, so records written by one side parse on the other.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;

using Autodesk.UIModel.Preset;
using Autodesk.UIModel.FloatingRvec;
using Autodesk.UIModel.HUD;
using System.Windows;
using Autodesk.UIModel.Util;

namespace Autodesk.UIModel.UIMBinding
{
	/// <summary>
	/// Tri-state check box: "ValueSpecified" decides whether the box has a definite state, and
	/// SourceProperty ("Value") gives that state.
	/// </summary>
	public class UIMCheckBoxBinding : UIMItemBinding
	{
		public UIMCheckBoxBinding()
		{
			SourceProperty = "Value";
		}

		protected override bool _DoUpdate(Autodesk.UIModel.Preset.IPersistDepot source, ResourceDictionary cmdRes)
		{
			string propertyString = source.GetProperty(SourceProperty);
			string valueSpec = source.GetProperty("ValueSpecified");
			// A nonzero "ValueSpecified" applies "Value", and a missing, zero or non-numeric flag
			// makes the box indeterminate; e.g. ValueSpecified="1", Value="0" gives unchecked,
			// while ValueSpecified absent gives null.
			if (UIMItemBindingUtil.BooleanFromString(valueSpec))
			{
				((UIMCheckBox)Item).IsChecked = UIMItemBindingUtil.BooleanFromString(propertyString);
			}
			else
			{
				((UIMCheckBox)Item).IsChecked = null;
			}
			return true;
		}
      
		protected override void _DoUpdateSource(Autodesk.UIModel.Preset.IPersistDepot source)
		{
			// An indeterminate box writes nothing, leaving any earlier "Value" in the record
			// untouched.
			if (((UIMCheckBox)Item).IsChecked.HasValue)
			{
				// Writes "1" or "0" under "Value" only; "ValueSpecified" is never written back, so
				// a reader must supply it to restore the state.
				source.SetProperty(SourceProperty, UIMItemBindingUtil.BooleanToString(((UIMCheckBox)Item).IsChecked.Value));
			}
		}
	}

	class UIMCheckBoxBindingFactory : UIMItemBindingFactory
	{
		public UIMCheckBoxBindingFactory() : base(typeof(UIMCheckBox))
		{
		}
		protected override UIMItemBinding _CreateBinding(UIMItem item)
		{
			return new UIMCheckBoxBinding();
		}
	}
	/// <summary>
	/// Two-state counterpart of the check box binding: there is no "ValueSpecified", so a missing
	/// or non-numeric "Value" reads as unchecked rather than indeterminate.
	/// </summary>
	public class UIMContextMenuItemBinding : UIMItemBinding
	{
		public UIMContextMenuItemBinding()
		{
			SourceProperty = "Value";
		}

		protected override bool _DoUpdate(Autodesk.UIModel.Preset.IPersistDepot source, ResourceDictionary cmdRes)
		{
			string PropertyString = source.GetProperty(SourceProperty);
			((UIMContextMenuItem)Item).IsChecked = UIMItemBindingUtil.BooleanFromString(PropertyString);
			return true;
		}

		protected override void _DoUpdateSource(Autodesk.UIModel.Preset.IPersistDepot source)
		{
			UIMContextMenuItem contextMenuItem = Item as UIMContextMenuItem;
			// Only a definite state is written; a null IsChecked leaves the record as it was.
			if (contextMenuItem.IsChecked.HasValue)
			{
				source.SetProperty(SourceProperty, UIMItemBindingUtil.BooleanToString(contextMenuItem.IsChecked.Value));
			}
		}
	}

	class UIMContextMenuItemBindingFactory : UIMItemBindingFactory
	{
		public UIMContextMenuItemBindingFactory() : base(typeof(UIMContextMenuItem))
		{
		}

		protected override UIMItemBinding _CreateBinding(UIMItem item)
		{
			return new UIMContextMenuItemBinding();
		}
	}
	public class UIMEditorBinding : UIMItemBinding
	{
		public UIMEditorBinding()
		{
		}

		/// <summary>
		/// Runs after the base class has already applied a non-empty "IsEnabled"; here "Value" is
		/// always pushed, even when missing, while "IsEnabled" and "ValueState" are applied only
		/// when they hold non-whitespace text.
		/// </summary>
		protected override bool _DoUpdate(Autodesk.UIModel.Preset.IPersistDepot source, ResourceDictionary cmdRes)
		{
			UIMEditor e = (UIMEditor)Item;
			string pro = source.GetProperty("Value");
			e.SetValueWithoutDelay(pro);
			pro = source.GetProperty("IsEnabled");
			if (UIMItemBindingUtil.IsValidProperty(pro))
			{
				e.IsEnabled = UIMItemBindingUtil.BooleanFromString(pro);
			}
			pro = source.GetProperty("ValueState");
			if (UIMItemBindingUtil.IsValidProperty(pro))
			{
				// "1" (any nonzero integer) means Normal; "0" or non-numeric text means Error.
				var valueState = UIMItemBindingUtil.BooleanFromString(pro);
				e.ErrorState = valueState ? UIMItem.UIMErrorState.Normal : UIMItem.UIMErrorState.Error;
			}
			return true;
		}

        /// <summary>
        /// Writes "IsActive" as well, which _DoUpdate does not read back, and leaves out
        /// "ValueState".
        /// </summary>
        protected override void _DoUpdateSource(Autodesk.UIModel.Preset.IPersistDepot source)
		{
			UIMEditor editor = (UIMEditor)Item;
			source.SetProperty("Value", editor.Value);
			source.SetProperty("IsEnabled", UIMItemBindingUtil.BooleanToString(editor.IsEnabled));
			source.SetProperty("IsActive", UIMItemBindingUtil.BooleanToString(editor.IsActive));
		}
	}

	class UIMEditorBindingFactory : UIMItemBindingFactory
	{
		public UIMEditorBindingFactory()
			: base(typeof(UIMEditor))
		{
		}

		protected override UIMItemBinding _CreateBinding(UIMItem item)
		{
			return new UIMEditorBinding();
		}
	}
	/// <summary>
	/// Base of every binding: Item is the bound UI item, SourceId is the key that records are
	/// matched against, and SourceProperty names the main record key a subclass reads and writes.
	/// </summary>
	public class UIMItemBinding
	{
		public UIMItem Item { get; set; }
		private string _SourceId = null;
		public string SourceId
		{ 
			get
			{
				// A null or empty stored id falls back to the item's own Id, so a binding matches
				// its item by default; a subclass such as the Rvec binding can point several items
				// at one shared id.
				if (string.IsNullOrEmpty(_SourceId) && Item != null)
				{
					return Item.Id;
				}

				return _SourceId;
			}

			set
			{
				_SourceId = value; 
			} 
		}
        public string SourceProperty { get; set; }

		public virtual void InitBinding(UIMItem item)
		{
			Item = item;
		}

		/// <summary>
		/// The common IsEnabled step always runs first; any exception from the subclass step
		/// becomes a false result instead of reaching the caller.
		/// </summary>
		public bool Update(Autodesk.UIModel.Preset.IPersistDepot source, ResourceDictionary cmdRes)
        {
			_UpdateBase(source);

			try
			{
				return _DoUpdate(source, cmdRes);
			}
			catch (System.Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// The base binding reports failure, so a binding type without an override makes
		/// BindToPropertyObject stop at it.
		/// </summary>
		protected virtual bool _DoUpdate(Autodesk.UIModel.Preset.IPersistDepot depot, ResourceDictionary cmdRes)
		{
			return false;
		}

		/// <summary>
		/// Exceptions are swallowed here, e.g. when Item is null, so a broken "IsEnabled" never
		/// blocks the subclass step.
		/// </summary>
		void _UpdateBase(Autodesk.UIModel.Preset.IPersistDepot source)
		{
			try
			{
				string pro = source.GetProperty("IsEnabled");
				if (!string.IsNullOrEmpty(pro))
				{
					Item.IsEnabled = UIMItemBindingUtil.BooleanFromString(pro);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Always returns true; unlike Update, exceptions thrown by the subclass are not caught
		/// here.
		/// </summary>
		public bool UpdateSource(Autodesk.UIModel.Preset.IPersistDepot source)
		{
			_DoUpdateSource(source);
			return true;
		}

		protected virtual void _DoUpdateSource(Autodesk.UIModel.Preset.IPersistDepot source)
		{
		}
	}

	public class UIMItemBindings : Collection<UIMItemBinding>
	{
		/// <summary>
		/// Ordinal match returning a new list, so the caller can change this collection while
		/// holding the result; a null sourceId matches bindings whose SourceId is null.
		/// </summary>
		public ICollection<UIMItemBinding> FindOnSubject(string sourceId)
		{
			return this.Where(x => string.Equals(x.SourceId, sourceId)).ToList();
		}
	}

	class UIMItemBindingFactory
	{
		/// <summary>
		/// Keyed by exact item type; each factory adds itself from its constructor, so creating a
		/// factory is what registers it.
		/// </summary>
		private static Dictionary<Type, UIMItemBindingFactory> _Factories = new Dictionary<Type, UIMItemBindingFactory>();

		/// <summary>
		/// The instances are created only for the registration in the base constructor. The field
		/// initializer runs before this body, and the type initializer runs before the first Create
		/// call, so the registry is full by then.
		/// </summary>
		static UIMItemBindingFactory()
		{
			new UIMContextMenuItemBindingFactory();
			new UIMRvecBindingFactory();
			new UIMCheckBoxBindingFactory();
			new UIMSelectButtonBindingFactory();
			new UIMSelectorBindingFactory();
			new UIMListViewBindingFactory();
			new UIMEditorBindingFactory();
		}

		public UIMItemBindingFactory(Type uimType)
		{
			// Dictionary.Add throws ArgumentException on a duplicate key, so a second factory for
			// an already registered type cannot be constructed.
			_Factories.Add(uimType, this);
		}

		public UIMItemBinding CreateBinding(UIMItem item)
        {
			// The subclass only creates the binding; attaching the item happens here, so every
			// non-null binding leaves with Item set.
			var binding = _CreateBinding(item);
			if (binding != null)
			{
				binding.InitBinding(item);
			}
			return binding;
		}
        
		protected virtual UIMItemBinding _CreateBinding(UIMItem item)
		{
			return null;
		}
        
		/// <summary>
		/// The item must be non-null. An exact type match wins; otherwise every registered base
		/// type is checked, and when several match, the last one in the dictionary's enumeration
		/// order is kept rather than the nearest ancestor.
		/// </summary>
		public static UIMItemBinding Create(UIMItem item)
        {
			UIMItemBindingFactory factory = null;
			var type = item.GetType();
			if (!_Factories.TryGetValue(type, out factory))
			{
                // Find base class factories if any.
				foreach (var t in _Factories)
                {
					if (type.IsSubclassOf(t.Key))
                    {
						factory = t.Value;
                    }
				}
			}

			if (factory != null)
			{
				return factory.CreateBinding(item);
			}
			return null;
		}
	}

	public static class UIMItemBindingUtil
    {
        public static void CreateDefaultBindings(this UIMItem item)
        {
            // Items that already carry "Bindings" are left alone, so repeated calls never replace
            // existing bindings; items whose type has no factory get none.
            item.ForEach(x =>
            {
                if (x.GetValue("Bindings") == null)
                {
                    var binding = UIMItemBindingFactory.Create(x);
                    if (binding != null)
                    {
                        x.SetValue("Bindings", new UIMItemBindings() { binding });
                    }
                }
            });
        }

        public static void CreateDefaultBindings(this UIMCmdPanel panel)
        {
            // The header group is walked as its own root when present.
            UIMItemBindingUtil.CreateDefaultBindings(panel as UIMItem);
            if (panel.HeaderGroup != null)
            {
                UIMItemBindingUtil.CreateDefaultBindings(panel.HeaderGroup);
            }
        }

        public static UIMItemBindings GetBindings(this UIMItem item)
        {
            return item.GetValue("Bindings") as UIMItemBindings;
        }

        public static string GetProperties(this UIMItem item)
        {
            string readyProperties = null;
            var bindings = item.GetBindings();
            if (bindings != null)
            {
                // All() continues only while the lambda returns true, so the walk stops at the
                // first binding whose item Id differs from this item's. The result is the XML of
                // the last matching binding before that point, or null when there are no bindings
                // or the first one does not match. OuterXml of an element is never empty, so the
                // emptiness check never stops the walk.
                bindings.All(x =>
                {
                    if (x.Item.Id == item.Id)
                    {
                        string str = x.BindToPropertyObjectSource();
                        if (!string.IsNullOrEmpty(str))
                        {
                            readyProperties = str;
                            return true;
                        }
                    }
                    return false;
                });
            }

            return readyProperties;
        }

		public static UIMItemBindings FindOnSubject(this UIMCmdPanel panel, string sourceId)
		{
			// Always returns a collection, empty when nothing matches; the always-true All() below
			// is used simply to add every found binding.
			var ret = new UIMItemBindings();
			panel.ForEach(x =>
			{
				var bindings = x.GetBindings();
				if (bindings != null)
				{
					var bs = bindings.FindOnSubject(sourceId);
					if (bs != null)
					{
						bs.All(y =>
						{
							ret.Add(y);
							return true;
						});
					}
				}
			});

			return ret;
		}

        public static bool BindToPropertyObject(this UIMCmdPanel panel, string sourceId,
                        IPersistDepot propertyObject, ResourceDictionary cmdRes)
        {
            UIMItemBindings bindings = panel.FindOnSubject(sourceId);
            if (bindings != null)
            {
                // All() stops at the first binding whose Update returns false, so later bindings
                // are not updated. The registering flag is saved, turned off for the call and
                // restored afterwards, and the restore also runs on a false result because Update
                // catches its own exceptions. With no matching bindings the result is true.
                return bindings.All(x =>
                {
                    var lastState = PanelHighlightStates.Instance.Registering;
					PanelHighlightStates.Instance.Registering = false;
                    bool ret = x.Update(propertyObject, cmdRes);
					PanelHighlightStates.Instance.Registering = lastState;
					return ret;
                });
            }

            return true;
        }
        
		public static UIMItem FindBindingObject(this UIMCmdPanel panel, string sourceId, int nDimension)
        {
            UIMItemBindings bindings = panel.FindOnSubject(sourceId);
            if (bindings != null)
            {
                // A single match returns its item whatever its type. With several matches, the
                // first Rvec whose TriadDimension equals nDimension wins; e.g. three Rvecs sharing
                // a triad id with dimensions 0, 1 and 2 and nDimension 1 give the second. No
                // match, including an empty set, gives null.
                if (bindings.Count == 1)
                {
                    return bindings.FirstOrDefault().Item;
                }
                else
                {
                    var r = bindings.FirstOrDefault(x =>
                    {
                        UIMRvec rvec = x.Item as UIMRvec;
                        if (rvec != null)
                        {
                            if (rvec.TriadDimension() == nDimension)
                            {
                                return true;
                            }                         
                        }

                        return false;
                    });
                    if (r != null)
                    {
                        return r.Item;
                    }
                }
            }
            return null;
        }

        public static bool IsValidProperty(string property)
        {
            // IsNullOrWhiteSpace already covers null and empty, so this is true exactly when the
            // text has a non-whitespace character.
            return (!string.IsNullOrEmpty(property) && !string.IsNullOrWhiteSpace(property));
        }

        public static bool BindToPropertyObject(this UIMCmdPanel panel, string sourceId,
                        string properties, ResourceDictionary cmdRes)
        {
            // The text is parsed as the content of a new "PropertyObject" element, and
            // root["PropertyObject"] takes the first child element with that name. The text must
            // therefore itself contain a PropertyObject element, as produced by
            // BindToPropertyObjectSource, or the depot wraps null. Malformed XML throws
            // XmlException from the InnerXml setter.
            XmlDocument doc = new XmlDocument();
            var root = doc.CreateElement("PropertyObject");
            root.InnerXml = properties;

            XmlNodePersistDepot propertyObject = new XmlNodePersistDepot(root["PropertyObject"]);
            return panel.BindToPropertyObject(sourceId, propertyObject, cmdRes);
        }

		public static string BindToPropertyObjectSource(this UIMItemBinding binding)
		{
			// A new detached "PropertyObject" element receives whatever the binding writes, and
			// its XML is returned; this is the counterpart of the string overload of
			// BindToPropertyObject.
			XmlDocument doc = new XmlDocument();
			var root = doc.CreateElement("PropertyObject");

			XmlNodePersistDepot propertyObject = new XmlNodePersistDepot(root);
			binding.UpdateSource(propertyObject);
			return root.OuterXml;
		}
		public static string BooleanToString(bool f)
		{
			return (f == false? "0" : "1");
		}

		/// <summary>
		/// Any nonzero integer is true; "0", null, empty, non-numeric or out-of-range text is
		/// false. E.g. "2" and "-1" give true, and "true" gives false.
		/// </summary>
		public static bool BooleanFromString(string f)
		{
			try
			{
				return (int.Parse(f) == 0) ? false : true;
			}
			catch
			{
				return false;
			}
		}

		public static string IntToString(int m)
		{
			return m.ToString();
		}

		/// <summary>
		/// Every parse failure returns -1, so a stored "-1" cannot be told apart from missing or
		/// bad text.
		/// </summary>
		public static int IntFromString(string m)
		{
			try
			{
				return int.Parse(m);
			}
			catch
			{
				return -1;
			}
		}
	}

	/// <summary>
	/// RowIndex is the row's position among the record's row children; Values and States are
	/// parallel, one entry per cell.
	/// </summary>
	class UIMListViewRowData
    {
		public int RowIndex { get; set; }

		public string Id { get; set; }

        public Collection<string> Values { get; set; } = new Collection<string>();
        
		public Collection<bool> States { get; set; } = new Collection<bool>();

        public bool ReadOnly { get; set; }
    }


    public class UIMListViewBinding : UIMItemBinding
    {
        public UIMListViewBinding()
        {
        }

		/// <summary>
		/// A row without a non-blank "rowInterName" or "rowReadOnly" is rejected with null. Each
		/// element child of "rowValues" adds one value and one state, so both collections stay the
		/// same length; non-element nodes are skipped.
		/// </summary>
		private UIMListViewRowData ParserRow(XmlNodePersistDepot itemXml) 
        {
			string id = itemXml.GetProperty("rowInterName");
			if (!UIMItemBindingUtil.IsValidProperty(id))
			{
				return null;
			}
			string pro = itemXml.GetProperty("rowReadOnly");
			if (!UIMItemBindingUtil.IsValidProperty(pro))
			{
				return null;
			}

			var row = new UIMListViewRowData() { Id = id, ReadOnly = UIMItemBindingUtil.BooleanFromString(pro) };

			XmlNodePersistDepot rowValues = itemXml.GetChild("rowValues") as XmlNodePersistDepot;
			if (rowValues != null)
			{
				var valueNodes = rowValues.GetChildren();

				for (int ii = 0; ii < valueNodes.Count; ++ii)
				{
					XmlElement node = valueNodes[ii] as XmlElement;
					if (node != null)
					{
                        XmlNodePersistDepot cell = new XmlNodePersistDepot(node);
                        string cellValue = cell.GetProperty("Value");
                        bool bState = UIMItemBindingUtil.BooleanFromString(cell.GetProperty("ValueState"));
						row.Values.Add(cellValue);
						row.States.Add(bState);
					}
				}
			}
            return row;
        }

		private Collection<UIMListViewRowData> ParserListViewData(IPersistDepot source)
        {
			var ret = new Collection<UIMListViewRowData>();
			// Only XML-backed depots are read; any other depot yields an empty result.
			XmlNodePersistDepot keyXml = source as XmlNodePersistDepot;
			if (keyXml != null)
			{
				XmlNodePersistDepot rowList = keyXml.GetChild("rowItems") as XmlNodePersistDepot;
				if (rowList != null)
				{
					var rows = rowList.GetChildren();
					for (int ri = 0; ri < rows.Count; ++ri)
					{
						XmlElement rowXml = rows[ri] as XmlElement;
						if (rowXml != null)
						{
							XmlNodePersistDepot row = new XmlNodePersistDepot(rowXml);
							var rowData = ParserRow(row);
							if (rowData != null)
							{
								// The index counts every child, skipped ones included; e.g. if the
								// second child is rejected, the third keeps RowIndex 2.
								rowData.RowIndex = ri;
								ret.Add(rowData);
							}
						}
					}
				}
			}

			return ret;
        }

        /// <summary>
        /// Linear search returning the first row with this Id, or null.
        /// </summary>
        UIMListViewRowData FindById(ref Collection<UIMListViewRowData> xmlData, string id)
        {
            foreach(var p in xmlData)
            {
                if (p.Id == id)
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// Reconciles the list with the record in four steps: delete rows the record no longer has,
        /// insert new ones, refresh the cells of rows whose Id matches at the same position, then
        /// restore the active row and edit state.
        /// </summary>
        protected override bool _DoUpdate(Autodesk.UIModel.Preset.IPersistDepot source, ResourceDictionary cmdRes)
		{
			UIMListView lv = (UIMListView)Item;

			var xmlData = ParserListViewData(source);
			// remove the rows which don't exist anymore
			Collection<UIMListViewItem> itemsToRemove = new Collection<UIMListViewItem>();
			// Removal is tried only when the record has no more rows than the list.
			if (xmlData.Count <= lv.Items.Count)
			{
				// Rows to delete are collected first and deleted afterwards, so lv.Items is not
				// changed while it is being enumerated.
				foreach (UIMListViewItem e in lv.Items)
				{
					if (FindById(ref xmlData, e.Id) == null)
					{
						itemsToRemove.Add(e);
					}
				}

                foreach (var item in itemsToRemove)
                {
                    lv.DeleteRow(item);
                }
			}

			// add the rows which don't exist
			Collection<UIMListViewRowData> itemsToAdd = new Collection<UIMListViewRowData>();
			// Insertion happens only when the record has more rows than remain after deletion.
			// E.g. list A,B and record A,C: B is deleted (2 <= 2), then 2 > 1, so C is inserted at
			// its RowIndex 1.
			if (xmlData.Count > (lv.Items.Count - itemsToRemove.Count))
			{
				foreach (var row in xmlData)
				{
					if (lv.Items[row.Id] == null)
					{
						itemsToAdd.Add(row);
					}
				}

				foreach (var row in itemsToAdd)
				{
					// InsertRow takes a string array by ref, so the values are copied out of the
					// collection first.
					var iss = new string[row.Values.Count];
					row.Values.CopyTo(iss, 0);
					var newItem = lv.InsertRow(row.RowIndex, ref iss);
					if (newItem != null)
					{
						// Setting the Id links the new row to its record row for the position
						// match below and for later updates.
						newItem.Id = row.Id;
					}
				}
			}

			// Returning early here keeps the cell loop from reading xmlData[0] on an empty record.
			if (xmlData.Count == 0)
			{
				return true;
			}

			// List rows are paired with record rows by position, and a pair whose Ids differ is
			// skipped. The column count comes from the first record row, so every row needs that
			// many values and states. More list rows than record rows makes the index run past the
			// record; the exception surfaces as a false result from Update.
			int index = 0;
            int count = xmlData[0].Values.Count;
			foreach (var item in lv.Items)
			{
				UIMListViewItem lvItem = item as UIMListViewItem;
				var rowItem = xmlData[index++];
				if (lvItem.Id != rowItem.Id)
				{
					continue;
				}
                for (int ij = 0; ij < count; ++ij)
                {
                    // Only cells whose text or state differs are written.
                    if (lvItem.GetItemText(ij) != rowItem.Values[ij])
                    {
                        lvItem.SetItemText(ij, rowItem.Values[ij]);
                    }

                    if (lvItem.GetItemState(ij) != rowItem.States[ij])
                    {
                        lvItem.SetItemState(ij, rowItem.States[ij]);
                    }
                }

				lvItem.Deletable = !rowItem.ReadOnly;
			}

			// A missing "ActiveRow" becomes -1. An "EditingCell" that the list accepts as a data
			// column starts editing at that row, and anything else ends any edit in progress.
			int nActiveRow = UIMItemBindingUtil.IntFromString(source.GetProperty("ActiveRow"));
			lv.SetActiveRow(nActiveRow);
			int nEditingCell = UIMItemBindingUtil.IntFromString(source.GetProperty("EditingCell"));
			if (lv.IsValidDataColumnIndex(nEditingCell))
			{
				lv.BeginEdit(nActiveRow, nEditingCell, true);
			}
			else
			{
				lv.EndEdit();
			}
			return true;
		}

        /// <summary>
        /// Writes one "Item" per row with its id, read-only flag and one "cellValue" per data
        /// column, then the active row, editing column and hovering row; "HoveringRow" is not read
        /// back by _DoUpdate.
        /// </summary>
        protected override void _DoUpdateSource(Autodesk.UIModel.Preset.IPersistDepot source)
		{
			UIMListView UIMLV = (UIMListView)Item;
			var rowItemsKey = source.CreateChild("rowItems");
			if (rowItemsKey != null)
			{
				int count = UIMLV.ColumnDefinition.DataItems.Count;
				foreach (UIMListViewItem lvItem in UIMLV.Items)
				{
					var rowKey = rowItemsKey.CreateChild("Item");
					if (rowKey != null)
					{
						rowKey.SetProperty("rowInterName", lvItem.Id);
						// The inverse of the row's IsEnabled is written under "rowReadOnly", which
						// on reading becomes ReadOnly.
						rowKey.SetProperty("rowReadOnly", UIMItemBindingUtil.BooleanToString(!lvItem.IsEnabled));
						var rowValuesKey = rowKey.CreateChild("rowValues");
						for(int ii = 0; ii < count; ++ii)
						{
							var valueKey = rowValuesKey.CreateChild("cellValue");
							valueKey.SetProperty("Value", lvItem.GetItemText(ii));
                            valueKey.SetProperty("ValueState", UIMItemBindingUtil.BooleanToString(lvItem.GetItemState(ii)));
						}
					}
				}
			}

			source.SetProperty("ActiveRow", UIMItemBindingUtil.IntToString(UIMLV.ActiveItemIndex));
			source.SetProperty("EditingCell", UIMItemBindingUtil.IntToString(UIMLV.ActiveCol));
			source.SetProperty("HoveringRow", UIMItemBindingUtil.IntToString(UIMLV.HoveringItemIndex));
		}
    }

	class UIMListViewBindingFactory : UIMItemBindingFactory
	{
		public UIMListViewBindingFactory() : base(typeof(UIMListView))
		{
		}

		protected override UIMItemBinding _CreateBinding(UIMItem item)
		{
			return new UIMListViewBinding();
		}
	}
}

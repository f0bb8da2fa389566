/*
 * Restores per-item UI state from XML: the base class maps each child element name of a dialog
 * element to that element, and Restore passes the element matching an item's Id to the item as an
 * XNodePersistDepot. The persisted loader takes the dialog element from the states file and
 * restores items marked RememberStates, or a single item through RestoreItem; the cached loader
 * uses an in-memory element and items marked UIStateCacheable. Exceptions in the persisted loader
 * are swallowed.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Autodesk.UIModel.Preset;

namespace Autodesk.UIModel
{
	internal class AdLoadUIStates
	{
		protected void Restore(UIMItem item)
		{
			XElement xd;
			if (this._ItemStates.TryGetValue(item.Id, out xd)) {
				XNodePersistDepot rootDepot = new XNodePersistDepot(xd, true);
				item.SetUIStates(rootDepot);
			}
		}
		protected void BuildItemStates(XElement element)
		{
			if (element == null) {
				return;
			}
			foreach (XElement current in element.Elements()) {
				// Dictionary.Add throws on a repeated element name; inside RetrieveItemStates that
				// throw is caught, keeping only the entries added before it.
				this._ItemStates.Add(current.Name.LocalName, current);
			}
		}
		
		protected Dictionary<string, XElement> _ItemStates = new Dictionary<string, XElement>();
	}
	
	internal class AdLoadPersistedUIStates :
		AdLoadUIStates
	{
		public void Restore(UIMCmdPanel panel)
		{
			try {
				this.RetrieveItemStates(panel.DialogName);
				panel.ForEach(delegate(UIMItem x) {
					if (x.RememberStates) {
						base.Restore(x);
					}
				});
			} catch {
			}
		}
		public void RestoreItem(string dialogName, UIMItem item)
		{
			if (!File.Exists(AdUIConfig.UIStatesFile)) {
				return;
			}
			try {
				XElement xelement = XDocument.Load(AdUIConfig.UIStatesFile).Root.Element(AdUIStates.NormalizeXElementName(dialogName));
				if (xelement != null) {
					XElement xelement2 = xelement.Element(item.Id);
					if (xelement2 != null) {
						XNodePersistDepot rootDepot = new XNodePersistDepot(xelement2, true);
						item.SetUIStates(rootDepot);
					}
				}
			} catch {
			}
		}
		
		private void RetrieveItemStates(string dialogName)
		{
			// Clearing first stops states of an earlier dialog from reaching this one, also when
			// the file is missing.
			this._ItemStates.Clear();
			if (File.Exists(AdUIConfig.UIStatesFile)) {
				try {
					XDocument xdocument = XDocument.Load(AdUIConfig.UIStatesFile);
					if (xdocument == null) {
						return;
					}
					XElement root = xdocument.Root;
					if (root == null) {
						return;
					}
					XElement element = root.Element(AdUIStates.NormalizeXElementName(dialogName));
					this.BuildItemStates(element);
				} catch {
				}
			}
		}
		
	}
	
	internal class AdLoadCachedUIStates :
		AdLoadUIStates
	{
		public void RestoreCache(UIMCmdPanel panel, XElement xElement)
		{
			this.BuildItemStates(xElement);
			panel.ForEach(delegate(UIMItem x) {
				if (x.UIStateCacheable) {
					this.Restore(x);
				}
			});
		}
	}
}

/*
 * Writes per-item UI state into XML: each qualifying item with a non-empty Id gets a child depot
 * named by its Id, reused if it exists, and fills it through GetUIStates. The cache writer fills a
 * caller-supplied element with items marked UIStateCacheable; the persist writer loads or creates
 * the states file named by AdUIConfig, finds or adds the dialog's element, writes items marked
 * RememberStates and saves the file. Any failure during persisting is swallowed and can leave the
 * file unsaved.
 */
using System.IO;
using System.Xml.Linq;
using Autodesk.UIModel.Preset;

namespace Autodesk.UIModel
{
	public class AdSaveUIStates
	{
		protected IPersistDepot CreateOrGetChild(IPersistDepot parentDepot, string depotName)
		{
			IPersistDepot persistDepot = parentDepot.GetChild(depotName);
			if (persistDepot == null) {
				persistDepot = parentDepot.CreateChild(depotName);
			}
			return persistDepot;
		}
	}
	
	internal class AdCacheUIStates :
		AdSaveUIStates
	{
		public void UpdateElement(UIMCmdPanel panel, XElement xElement)
		{
			XNodePersistDepot rootDepot = new XNodePersistDepot(xElement, false);
			panel.ForEach(delegate(UIMItem x) {
				this.Cache(x, rootDepot);
			});
		}
		private void Cache(UIMItem item, IPersistDepot parentDepot)
		{
			if (!string.IsNullOrEmpty(item.Id) && item.UIStateCacheable) {
				IPersistDepot parentDepot2 = this.CreateOrGetChild(parentDepot, item.Id);
				item.GetUIStates(parentDepot2);
			}
		}
	}
	public class AdPersistUIStates :
		AdSaveUIStates
	{
		public void Persist(UIMCmdPanel panel)
		{
			try {
				XDocument xdocument = null;
				string uistatesFile = AdUIConfig.UIStatesFile;
				if (File.Exists(uistatesFile)) {
					try {
						// A file that fails to parse falls through to a fresh document, so saving
						// replaces its old contents.
						xdocument = XDocument.Load(uistatesFile);
					} catch {
					}
				}
				if (xdocument == null) {
					xdocument = this.CreateNewDocument();
				}
				XElement root = xdocument.Root;
				// The name is normalized the same way the loaders look it up.
				string strA = AdUIStates.NormalizeXElementName(panel.DialogName);
				XElement xelement = xdocument.Root.Element(strA);
				if (xelement == null) {
					xelement = new XElement(strA);
					root.Add(xelement);
				}
				this.UpdateElement(panel, xelement);
				xdocument.Save(uistatesFile);
			} catch {
			}
		}
		
		private void UpdateElement(UIMCmdPanel panel, XElement xElement)
		{
			XNodePersistDepot rootDepot = new XNodePersistDepot(xElement, true);
			panel.ForEach(delegate(UIMItem x) {
				this.Persist(x, rootDepot);
			});
		}
		private XDocument CreateNewDocument()
		{
			return new XDocument(new XDeclaration("1.0", null, null), new object[]
			{
				new XElement(AdUIStates.XML_ROOT_NAME)
			});
		}
		private void Persist(UIMItem item, IPersistDepot parentDepot)
		{
			if (!string.IsNullOrEmpty(item.Id) && item.RememberStates) {
				IPersistDepot parentDepot2 = this.CreateOrGetChild(parentDepot, item.Id);
				item.GetUIStates(parentDepot2);
			}
		}
	}
}

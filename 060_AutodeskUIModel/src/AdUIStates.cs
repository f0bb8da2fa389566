/*
 * Keeps per-dialog UI states in memory: CacheUIStates writes cacheable items into an element keyed
 * by dialog name, RestoreCachedUIStates reads it back and then drops it, and RemoveCachedUIStates
 * drops all. Panels that are null or lack a dialog name are ignored.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Autodesk.UIModel
{
	public static class AdUIStates
	{

		public const string XML_ROOT_NAME = "UIStates";
		private static Dictionary<string, XElement> _DialogNameToCachedUIStates = new Dictionary<string, XElement>();

		public static void CacheUIStates(UIMCmdPanel panel)
		{
			if (panel == null || string.IsNullOrEmpty(panel.DialogName))
			{
				return;
			}
			XElement root;
			if (!AdUIStates._DialogNameToCachedUIStates.TryGetValue(panel.DialogName, out root))
			{
				root = new XElement(XML_ROOT_NAME);
				_DialogNameToCachedUIStates.Add(panel.DialogName, root);
			}
			AdCacheUIStates adCacheUIStates = new AdCacheUIStates();
			adCacheUIStates.UpdateElement(panel, root);
		}

		public static void RestoreCachedUIStates(UIMCmdPanel panel)
		{
			if (panel == null || string.IsNullOrEmpty(panel.DialogName))
			{
				return;
			}
			XElement element;
			if (AdUIStates._DialogNameToCachedUIStates.TryGetValue(panel.DialogName, out element))
			{
				AdLoadCachedUIStates adLoadCachedUIStates = new AdLoadCachedUIStates();
				adLoadCachedUIStates.RestoreCache(panel, element);
				// Removing after restore makes the cache one-shot: a second restore finds nothing
				// until the dialog is cached again.
				AdUIStates._DialogNameToCachedUIStates.Remove(panel.DialogName);
			}
		}

		public static void RemoveCachedUIStates()
		{
			AdUIStates._DialogNameToCachedUIStates.Clear();
		}

		public static string NormalizeXElementName(this string name)
		{
			// XML names cannot start with a digit, so 3DView becomes _3DView; an empty name is
			// returned as is.
			if (name.Length <= 0 || !char.IsDigit(name[0]))
			{
				return name;
			}
			return ("_" + name);
		}
	}
}

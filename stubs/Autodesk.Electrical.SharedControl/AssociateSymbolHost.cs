// Stand-in for the electrical catalog's shared controls: associates a symbol file with a catalog item, through the
// program's association host (constructing one makes it the current host): the user confirms, the name is stored
// and the cached views are updated.
namespace Autodesk.Electrical.SharedControl
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data;
    using Autodesk.Electrical.AceDataStore.Common;

    public abstract class AssociateSymbolHost
    {
        private static AssociateSymbolHost s_host;

        protected AssociateSymbolHost()
        {
            s_host = this;
        }

        /// <summary>True when the symbol is (now) associated with the item; false when the user declined or it failed.</summary>
        public static bool Associate(RowInfo catalogItemInfo, SymbolData symbol, BrowseCmdData data, DataView gridContext, bool silent)
        {
            AssociateSymbolHost host = s_host;
            if (host == null || !host.GetAssociatedSymbolNames(catalogItemInfo, out OrderedDictionary names))
            {
                return false;
            }
            string name = symbol.FormatSymbolName(catalogItemInfo);
            if (names != null && names.Contains(name))
            {
                return true;
            }
            if (!silent && !host.IsYes(TaskDialogHost.Popup(IntPtr.Zero, name, TaskDialogHost.TaskDialogType.ConfirmAssociation)))
            {
                return false;
            }
            var id = new CatalogItemID(catalogItemInfo.Mfg, catalogItemInfo.CatalogNum, catalogItemInfo.AssemblyCode);
            host.AddSymbolNames(catalogItemInfo, new List<string> { name });
            host.UpdateCachedDataView(catalogItemInfo.FamilyName, id, name, gridContext);
            return true;
        }

        protected abstract bool IsCancel(int choice);
        protected abstract bool IsYes(int choice);
        protected abstract bool IsNo(int choice);
        protected abstract void AddSymbolNames(RowInfo catalogItemInfo, IList<string> symbolNames);
        protected abstract OrderedDictionary GetSymbolsDict(string catName, CatalogItemID catId);
        protected abstract void ClearCachedDataView();
        protected abstract void UpdateCachedDataView(string catName, CatalogItemID catId, string blockName, DataView viewForUpdate);
        protected abstract bool GetAssociatedSymbolNames(RowInfo catalogItemInfo, out OrderedDictionary symbolNames);
    }
}

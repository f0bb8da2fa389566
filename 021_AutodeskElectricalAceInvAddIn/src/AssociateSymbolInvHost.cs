/*
 * Adapts the shared symbol-association workflow to 3D part files. InvSymbolData turns a part file
 * path into a symbol name using the catalog environment's library paths. AssociateSymbolInvHost
 * overrides the base host's hooks to read and write 3D part names in the catalog store. Each hook
 * fetches the CatalogGridViewModel singleton through GetInstance(true) instead of keeping a
 * reference, so the store, the cache and the current view are shared only through that singleton.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Specialized;

using Autodesk.Electrical.SharedControl;
using Autodesk.Electrical.Database;
using Autodesk.Electrical.AceDataStore.Common;
using System.Collections.Generic;
using Microsoft.Win32;
using Autodesk.Electrical.SharedControl.Resources;

namespace Autodesk.Electrical.AceInvAddIn
{
    //Handle mapping to dwg library
    class InvSymbolData : SymbolData
    {
        /// <summary>
        /// Only the content string is forwarded; the base constructor always receives null as its
        /// second argument here.
        /// </summary>
        public InvSymbolData(String content)
            : base(content, null)
        {
        }

        /// <summary>
        /// The name comes from the library paths of the singleton's catalog environment, the
        /// catalog row and this symbol's full file path, combined by Util.formatSymbolName.
        /// </summary>
        public override String FormatSymbolName(RowInfo catalogItemInfo)
        {
            CatalogGridViewModel gridCtx = CatalogGridViewModel.GetInstance(true);
            return Util.formatSymbolName(gridCtx.CatalogEnvironment.LibraryFullPaths, catalogItemInfo, GetFullFilePath());
        }
    };

    internal class AssociateSymbolInvHost : AssociateSymbolHost
    {
        protected override bool IsCancel(int choice)
        {
            // Only the value 2 counts as cancel.
            return choice == 2;
        }

        protected override bool IsYes(int choice)
        {
            // Only the value 6 counts as yes.
            return choice == 6;
        }

        protected override bool IsNo(int choice)
        {
            // Only the value 7 counts as no, so any choice other than 2, 6 or 7 is neither cancel,
            // yes nor no.
            return choice == 7;
        }

        protected override void AddSymbolNames(RowInfo catalogItemInfo, IList<string> symbolNames)
        {
            CatalogGridViewModel gridCtx = CatalogGridViewModel.GetInstance(true);

            // Only symbolNames[0] is stored and later entries are ignored, so callers must pass at
            // least one name. The item key is built from the row's Mfg, CatalogNum and
            // AssemblyCode under its FamilyName.
            gridCtx.CatalogStore.add3dPartName(catalogItemInfo.FamilyName,
                                               new CatalogItemID(catalogItemInfo.Mfg,
                                                                 catalogItemInfo.CatalogNum,
                                                                 catalogItemInfo.AssemblyCode),
                                               symbolNames[0],
                                               null,
                                               gridCtx.CurCatalogView);
        }

        protected override OrderedDictionary GetSymbolsDict(string catName, CatalogItemID catId)
        {
            ICatalogStore catalogStore = CatalogGridViewModel.GetInstance(true).CatalogStore;
            OrderedDictionary symbolDict = null;
            // The boolean result of get3dPartNames is discarded, so the caller gets whatever
            // dictionary the store leaves in the out parameter, which may be null.
            catalogStore.get3dPartNames(catName, catId, out symbolDict);
            return symbolDict;
        }

        protected override void ClearCachedDataView()
        {
            CatalogGridViewModel gridCtx = CatalogGridViewModel.GetInstance(true);
            gridCtx.ClearCatalogCache();
        }

        protected override void UpdateCachedDataView(string catName, CatalogItemID catId, string blockName, System.Data.DataView viewForUpdate)
        {
            ICatalogStore catalogStore = CatalogGridViewModel.GetInstance(true).CatalogStore;

            bool updatedCurrentView = false;
            System.Data.DataTable currentDataTable = catalogStore.getCachedTable();

            if (viewForUpdate != null)
            {
                catalogStore.updateCachedSymbolNames(catName, catId, false,
                                                     blockName, viewForUpdate);

                // This is a reference comparison; it is true only when the supplied view wraps the
                // store's own cached table.
                updatedCurrentView = (viewForUpdate.Table == currentDataTable);
            }
            // For example, a null view with a cached table updates only the table, a view over
            // another table updates both, and a view over the cached table updates it once.
            if (currentDataTable != null && !updatedCurrentView)
            {
                catalogStore.updateCachedSymbolNames(catName, catId, false, blockName, currentDataTable.AsDataView());
            }
        }

        protected override bool GetAssociatedSymbolNames(RowInfo catalogItemInfo, out OrderedDictionary symbolNames)
        {
            CatalogGridViewModel gridCtx = CatalogGridViewModel.GetInstance(true);
            ICatalogStore catalogStore = gridCtx.CatalogStore;
            AceDataAccessException ex;

            // Part names are read only after a successful connection. A failure that reports an
            // exception shows a popup, while a failure without one stays silent.
            if (gridCtx.ConnectToCatalogStore(out ex))
            {
                return catalogStore.get3dPartNames(catalogItemInfo.FamilyName,
                           new CatalogItemID(catalogItemInfo.Mfg,
                                             catalogItemInfo.CatalogNum,
                                             catalogItemInfo.AssemblyCode),
                                             out symbolNames);
            }
            else if (ex != null)
            {
                CatalogGrid.DatabaseConnectionErrorPopup(ex);
            }

            // The out parameter must be assigned on every path, so both failure paths return false
            // with null names.
            symbolNames = null;
            return false;
        }
    }
}

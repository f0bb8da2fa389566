// Stand-in for the CAD host program: its side of the BOM editor (039's IGlobalBOMMessage). The rows of the active assembly's bill of
// materials come from its occurrences (one row a placed document, its quantity the number of occurrences) and the documents' design
// tracking properties; the editor's edits go back into them (part number and description into the properties, item numbers (a
// view's own) and static quantities kept here). Every call is printed (`bom: <call> <arguments>`); the others are answered plainly.
namespace Host
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using DallaNo;
    using Inventor;

    public class BomMessages : IGlobalBOMMessage
    {
        private static readonly string[] s_viewNames = { "Model Data", "Structured", "Parts Only" };
        private readonly AssemblyDocument m_assembly;
        private readonly TextWriter m_output;
        private readonly Dictionary<string, string> m_items = new Dictionary<string, string>();
        private readonly Dictionary<string, string> m_quantities = new Dictionary<string, string>();
        private readonly HashSet<string> m_selected = new HashSet<string>();
        private bool m_hideZeroQty;

        public BomMessages(AssemblyDocument assembly, TextWriter output)
        {
            m_assembly = assembly;
            m_output = output;
        }

        /// <summary>The editor that the host fills (set once it is made).</summary>
        public GlobalBOM Editor { get; set; }

        /// <summary>One row a placed document, in the order of their first placement: the document and its number of occurrences.</summary>
        private List<(Document Document, int Count)> Components() =>
            m_assembly.ComponentDefinition.Occurrences.Cast<ComponentOccurrence>()
                .GroupBy(o => (Document)o.Definition.Document).Select(g => (g.Key, g.Count())).ToList();

        /// <summary>An item number is a view's own: kept under the view and the document.</summary>
        private static string ItemKey(int view, Document document) => view + ":" + document.FullFileName;

        private string Item(int view, Document document, int index) => m_items.TryGetValue(ItemKey(view, document), out string item) ? item : (index + 1).ToString();

        private string Quantity(Document document, int count) => m_quantities.TryGetValue(document.FullFileName, out string quantity) ? quantity : count.ToString();

        private static Property DesignProperty(Document document, string name) =>
            document.PropertySets["Design Tracking Properties"].Cast<Property>().First(p => p.Name == name);

        /// <summary>The rows of the view in item order (the model data in placement order), without the zero-quantity ones while those
        /// are hidden.</summary>
        private List<(Document Document, int Count, string Item)> Rows(int view)
        {
            // Rows come only from the top-level occurrences, so the Structured and Parts Only
            // views hold the same rows; in the host, Parts Only lists the parts of every level and
            // Structured nests each subassembly's components under it.
            var rows = Components().Select((c, i) => (c.Document, c.Count, Item: Item(view, c.Document, i))).ToList();
            if (view > 0)
            {
                rows = rows.OrderBy(r => int.TryParse(r.Item, out int n) ? n : int.MaxValue).ThenBy(r => r.Item, StringComparer.Ordinal).ToList();
            }
            return rows.Where(r => !m_hideZeroQty || Quantity(r.Document, r.Count) != "0").ToList();
        }

        private Document RowDocument(int view, int[] path) =>
            path != null && path.Length == 1 && path[0] >= 0 && path[0] < Rows(view).Count ? Rows(view)[path[0]].Document : null;

        /// <summary>What the host does to open the editor: the views, their columns and rows, then the window (modal: until it is
        /// closed) over the owner's.</summary>
        public void Open(bool modal, IntPtr owner)
        {
            string font = Editor.Font.Name;
            for (int view = 0; view < s_viewNames.Length; view++)
            {
                int index = Editor.createView(s_viewNames[view], font, 8.25f, 1);
                Editor.enableView(index, s_viewNames[view], 1);
                Editor.beginView(index);
                Editor.beginAddingColumns("");
                if (view > 0)
                {
                    Editor.addColumn("Item Order", "0", "Item", "1", "0");
                }
                Editor.addColumn("Part Number", "0", "Part Number", "1", "0");
                Editor.addColumn("Total Quantity", "0", "QTY", "1", "0");
                Editor.addColumn("Description", "0", "Description", "1", "0");
                Editor.endAddingColumns("");
                Editor.endView("");
                Fill(index);
                Editor.registerViewColumns(index);
            }
            Editor.setInitialTab(1);
            Editor.finalInitializeBOM(0, "");
            Editor.launchGlobalBOM(m_assembly.DisplayName, modal ? 1 : 0, owner);
        }

        /// <summary>(Re)fills a view with the rows; the rows that were selected stay selected.</summary>
        private void Fill(int view)
        {
            Editor.saveItemSelectedState(view);
            Editor.clearView(view);
            Editor.beginView(view);
            int order = 0;
            foreach (var (document, count, item) in Rows(view))
            {
                string quantity = Quantity(document, count);
                bool zero = quantity == "0";
                Editor.beginItem(zero ? "bomZeroQty" : "", document.DisplayName, m_assembly.DisplayName, (++order).ToString(), false, false);
                Editor.addCell("Item Order", item, "bomNormal", IntPtr.Zero);
                Editor.addCell("Part Number", Convert.ToString(DesignProperty(document, "Part Number").Value), "bomNormal", IntPtr.Zero);
                Editor.addCell("Total Quantity", quantity, m_quantities.ContainsKey(document.FullFileName) ? "bomStatic" : "bomNormal", IntPtr.Zero);
                Editor.addCell("Description", Convert.ToString(DesignProperty(document, "Description").Value), "bomNormal", IntPtr.Zero);
                Editor.endItem(order, document.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject ? 1 : 0, false, m_selected.Contains(view + ":" + (order - 1)), false);
            }
            m_selected.RemoveWhere(s => s.StartsWith(view + ":"));
            Editor.endView("");
        }

        private void FillAll()
        {
            for (int view = 0; view < s_viewNames.Length; view++)
            {
                Fill(view);
            }
        }

        /// <summary>Prints the call; a call that the host refuses here answers false.</summary>
        private bool Refuse(string call, params object[] arguments) => !Print(call, arguments);

        private bool Print(string call, params object[] arguments)
        {
            m_output.WriteLine("bom: " + call + string.Concat(arguments.Select(a => " " + Text(a))));
            return true;
        }

        private static string Text(object argument) =>
            argument is int[] path ? "[" + string.Join(",", path) + "]"
            : argument is int[][] paths ? "[" + string.Join(" ", paths.Select(Text)) + "]"
            : argument is string[] texts ? "[" + string.Join("|", texts) + "]"
            : argument is uint[] numbers ? "[" + string.Join(",", numbers) + "]"
            : Convert.ToString(argument);

        public bool AddBOMOverride(int nTab, int[] path, string param, string val, long time, int[] srcMaterialPath)
        {
            Print("AddBOMOverride", nTab, path, param, val);
            Document document = RowDocument(nTab, path);
            if (document == null)
            {
                return false;
            }
            if (param == "Total Quantity")
            {
                m_quantities[document.FullFileName] = val;
            }
            else if (param == "Part Number" || param == "Description")
            {
                DesignProperty(document, param).Value = val;
            }
            else
            {
                return false;
            }
            return true;
        }

        public bool RefreshViewData(int schemeIdIndex)
        {
            Print("RefreshViewData", schemeIdIndex);
            FillAll();
            return true;
        }

        public bool SetDetailId(int nTab, int[] path, string val)
        {
            Print("SetDetailId", nTab, path, val);
            Document document = RowDocument(nTab, path);
            if (document != null)
            {
                m_items[ItemKey(nTab, document)] = val;
            }
            return document != null;
        }

        public int PrepareRenumber(int nTab, bool allRows, int[] path, IntPtr bom_editor_window, out bool newAllRows, out string startvalue, out int increment, out bool allLevels)
        {
            // Start 1 and step 1 are answered without asking, whereas the host first asks the user
            // for them in its renumber dialog.
            Print("PrepareRenumber", nTab, allRows, path);
            newAllRows = allRows;
            startvalue = "1";
            increment = 1;
            allLevels = false;
            return 1;
        }

        /// <summary>The rows of each group get the numbers from its start value on, in the order given.</summary>
        public bool RenumberItems(int nTab, int[][] parentPaths, int[][] rowIndicesArray, int[][] rowItemIdsArray, bool bAllRows, string[] startValues, string[] increments, int[] iLockedArray)
        {
            Print("RenumberItems", nTab, parentPaths, rowIndicesArray, startValues, increments);
            List<(Document Document, int Count, string Item)> rows = Rows(nTab);
            int next = int.TryParse(startValues[0], out int start) ? start : 1;
            int step = int.TryParse(increments[0], out int increment) ? increment : 1;
            foreach (int index in rowIndicesArray[0])
            {
                m_items[ItemKey(nTab, rows[index].Document)] = next.ToString();
                next += step;
            }
            FillAll();
            return true;
        }

        public int DoShowHideRows0Qty(IntPtr bom_editor_window, int nTab)
        {
            m_hideZeroQty = !m_hideZeroQty;
            Print("DoShowHideRows0Qty", nTab, m_hideZeroQty ? "hide" : "show");
            FillAll();
            return 1;
        }

        public bool SetItemState(int nTab, int[] path, uint expand, uint state)
        {
            Print("SetItemState", nTab, path, expand, state);
            if (expand == 0 && state == 1 && path.Length == 1)
            {
                m_selected.Add(nTab + ":" + path[0]);
            }
            return true;
        }

        public bool PrepareSort(string[] field_names, int schemeIdIndex, IntPtr bom_editor_window) => Refuse("PrepareSort", schemeIdIndex, field_names);

        /// <summary>Numbers compare as numbers, other values as text.</summary>
        public int CompareValues(int nTab, string value1, string value2, string param)
        {
            Print("CompareValues", nTab, value1, value2, param);
            return int.TryParse(value1, out int a) && int.TryParse(value2, out int b) ? a.CompareTo(b) : string.Compare(value1, value2, StringComparison.CurrentCulture);
        }

        public int CompareNumericCustomIProperty(string value1, string value2) =>
            double.TryParse(value1, out double a) && double.TryParse(value2, out double b) ? a.CompareTo(b) : string.CompareOrdinal(value1, value2);

        public void Terminate() => Print("Terminate");

        public void Dispose() => Print("Dispose");

        public string GetRegistrySystemPreferencesKeyString() => @"Software\Host\System";

        /// <summary>The host's texts that the editor asks for by id.</summary>
        public string LoadResourceString(uint resID)
        {
            switch (resID)
            {
                case 6: return "Normal";
                case 7: return "Phantom";
                case 8: return "Reference";
                case 9: return "Purchased";
                case 10: return "Inseparable";
                case 13: return "Promoted from ";
                case 15: return "Text";
                case 16: return "Date";
                case 17: return "Number";
                case 18: return "Yes or No";
                case 19: return "Print";
                case 24: return "No preview";
                case 25: return "Checked";
                case 26: return "Partly checked";
                case 27: case 31: return "Sort Descending";
                case 28: case 33: return "Sort Ascending";
                case 29: return "Description";
                case 30: return "Summary";
                case 32: return "Customize";
                case 34: return "Remove";
                case 35: return "Clear Sorting";
                case 36: return "Best Fit All Columns";
                case 37: return "Add Custom Property to Components";
                case 38: return "Create Overrides";
                case 39: return "Delete Overrides";
                default: return "";
            }
        }

        public bool SetRollupDisplayFilter(int nPane, int nDisplay) => Print("SetRollupDisplayFilter", nPane, nDisplay);
        public bool CanRenumber(int schemeIdIndex, int[][] selOrderPath) => Print("CanRenumber", schemeIdIndex, selOrderPath);
        public void SetCalculateMassProperties(bool bCalc) => Print("SetCalculateMassProperties", bCalc);
        /// <summary>
        /// Mass properties are neither calculated nor updated: both calls only print, whereas the
        /// host computes mass for the rows.
        /// </summary>
        public void UpdateMassProperties() => Print("UpdateMassProperties");
        /// <summary>
        /// Only prints, whereas the host writes the BOM data out to a file.
        /// </summary>
        public void ExportBOMData(int nTab, string[] structuredFields, string[] partsonlyFields, IntPtr bom_editor_window) => Print("ExportBOMData", nTab, structuredFields, partsonlyFields);
        public void InsertBOMDataIntoNB(int nTab, string[] structuredFields, string[] partsonlyFields, IntPtr bom_editor_window) => Print("InsertBOMDataIntoNB", nTab, structuredFields, partsonlyFields);
        public bool EnableBOMView(int schemeIdIndex, int nEnable) => Print("EnableBOMView", schemeIdIndex, nEnable);
        public bool InitUnitPopup(int schemeIdIndex, int[] path) => Print("InitUnitPopup", schemeIdIndex, path);
        public bool InitParamPopup(int schemeIdIndex, int[] path) => Print("InitParamPopup", schemeIdIndex, path);
        public bool InitMaterialDropDown(int schemeIdIndex, int[] path) => Print("InitMaterialDropDown", schemeIdIndex, path);
        public bool InitAppearanceDropDown(int schemeIdIndex, int[] path) => Print("InitAppearanceDropDown", schemeIdIndex, path);
        public bool IsBOMViewEnabled(int schemeIdIndex) => true;
        public bool AddCustomIPropColumn(string colname, int propID, int nType, int nTab, int iVisible) => Print("AddCustomIPropColumn", colname, propID, nType, nTab, iVisible);
        public void AddCustomIPropColumnsToBOM(int nTab) => Print("AddCustomIPropColumnsToBOM", nTab);
        public bool ClearCustomIPropColumnsCache() => Print("ClearCustomIPropColumnsCache");
        public void BOMInitializationFinished() => Print("BOMInitializationFinished");
        public bool CanBOMViewBeDisabled(IntPtr bom_editor_window) => Print("CanBOMViewBeDisabled");
        public int CheckReadOnlyProp(int nTab, int[] path, string param) => 0;
        public int CheckInvalidMaterial(int nTab, int[] path, string val, int[] materialPath) => 0;
        public int CheckCustomIPropertyReadOnly(int nTab, int[] path) => 0;
        public bool AddCustomIProperty(int nTab, int[] path, string param) => Print("AddCustomIProperty", nTab, path, param);
        public void UpdateViewProperties(int nTab, IntPtr bom_editor_window) => Print("UpdateViewProperties", nTab);
        public bool LockDetailId(int nTab, int[] path, int iLock) => Print("LockDetailId", nTab, path, iLock);
        public bool ReorderItem(int nTab, int[] path, uint[] rowIndices, uint[] rowItemIds) => Print("ReorderItem", nTab, path, rowIndices, rowItemIds);
        public int CanEnableShowModelData(int nTab, int[] path) => 0;
        public bool ShowModelData(int nTab, int[] path) => Print("ShowModelData", nTab, path);
        public bool ClearModelData() => Print("ClearModelData");
        public bool UpdateRow(int nSchemeIdIndex, int[] path, int schemeNeedUpdate, int nTab) => Print("UpdateRow", nSchemeIdIndex, path, schemeNeedUpdate, nTab);
        public bool IsFactoryBOM() => false;
        public bool IsiComponentFactoryBOM() => false;
        public bool SetRowMerge(IntPtr bom_editor_window) => Refuse("SetRowMerge");

        public bool GetNextFactoryMember(int pos, out string memberName)
        {
            memberName = "";
            return false;
        }

        public bool GetActiveFactoryMember(out string memberName)
        {
            memberName = "";
            return false;
        }

        public bool IsFactoryMemberColumnName(string internalFieldName) => false;
        public bool IsValidFactoryMemberColumnName(string internalFieldName) => false;
        public void RestoreStdQtyColumns(int schemeIdIndex, int itemQtyVisiblePos, int totalQtyVisiblePos) => Print("RestoreStdQtyColumns", schemeIdIndex);
        public void AddAssmFactoryMemberColumns(int schemeIdIndex, int itemQtyVisiblePos, int totalQtyVisiblePos) => Print("AddAssmFactoryMemberColumns", schemeIdIndex);
        public void SetStdColumnVisibility(int nTab, string fieldName, int visibleIndex) => Print("SetStdColumnVisibility", nTab, fieldName, visibleIndex);
        public int ChangeColumnVisibility(int nTab, string fieldName, int visibleIndex, int customIProp)
        {
            Print("ChangeColumnVisibility", nTab, fieldName, visibleIndex);
            return 0;
        }

        public bool PopulateColumnValue(int nTab, int[] path, string fieldName, int customIProp) => Print("PopulateColumnValue", nTab, path, fieldName);
        /// <summary>
        /// Expanding only prints, so an assembly row gets no child rows here, while the host shows
        /// its components beneath it.
        /// </summary>
        public void ExpandItem(int nTab, int[] path, bool useModelData) => Print("ExpandItem", nTab, path);

        public int Formula(int nTab, int[] path, string fieldName, int customIProp, out string formula)
        {
            formula = "";
            return 0;
        }

        public int BuildFormula(int nTab, int[] path, bool bIsOverride, string fieldName, out string formula, IntPtr bom_editor_window)
        {
            Print("BuildFormula", nTab, path, fieldName);
            formula = "";
            return 0;
        }

        /// <summary>The host's prompt, answered OK.</summary>
        public int DoBOMErrorPrompt(int errorId)
        {
            Print("DoBOMErrorPrompt", errorId);
            return 1;
        }

        public void SuspendBOMRequestRefresh(bool suspend) => Print("SuspendBOMRequestRefresh", suspend);
        public void BuildSelection(int nTab, int[] path, int[] parentPath) => Print("BuildSelection", nTab, path);
        public void EndBuildSelection() => Print("EndBuildSelection");
        public void ClearSelection() => Print("ClearSelection");
        public bool CanOpenComponent(int nTab, int[] path) => RowDocument(nTab, path) != null;
        /// <summary>
        /// Only prints, whereas the host opens the documents of the selected rows.
        /// </summary>
        public void OpenComponents(int nTab, int[][] Paths) => Print("OpenComponents", nTab, Paths);
        public void ImportLayouts(IntPtr bom_editor_window) => Print("ImportLayouts");
        public void ExportLayouts(IntPtr bom_editor_window) => Print("ExportLayouts");
        public bool IsLWResolvedState() => false;
        public void ShowHelpInfo() => Print("ShowHelpInfo");
        public void RequestCustomContextMenu(int nTab, int[][] Paths) => Print("RequestCustomContextMenu", nTab, Paths);
        public void ExecuteCustomContextMenuItem(int nTab, int[][] Paths, string contextMenuItemName) => Print("ExecuteCustomContextMenuItem", nTab, Paths, contextMenuItemName);
        /// <summary>
        /// Only prints, whereas the host adds a virtual component to the assembly.
        /// </summary>
        public void CreateVirtualComponent(IntPtr bom_editor_window) => Print("CreateVirtualComponent");
        /// <summary>
        /// Overrides cannot be made or removed here, since CanOverride is false and both calls are
        /// refused; the host lets the user create and delete them.
        /// </summary>
        public bool DeleteOverrides(int nTab, int[][] paths, string[] names, bool bRecursive) => Refuse("DeleteOverrides", nTab, paths, names);
        public bool CanOverride(int nTab, int[] path) => false;
        public bool CreateOverrides(int nTab, int[][] paths, string[] names, int[] types, bool bRecursive) => Refuse("CreateOverrides", nTab, paths, names);

        public void GetPassivePaths(int nTab, int[] path, out string paths)
        {
            paths = ";" + string.Join(",", path);
        }

        public int DoAllowAutomaticReNumbering(IntPtr bom_editor_window, int nTab)
        {
            Print("DoAllowAutomaticReNumbering", nTab);
            return 1;
        }

        public bool IsRowMergeEnabled() => false;
        public bool Is0QtyEnabled() => m_hideZeroQty;
        public bool IsAutomaticRenumberingAllowed() => false;
    }
}

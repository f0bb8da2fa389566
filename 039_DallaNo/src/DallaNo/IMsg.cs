/*
 * Declares one disposable interface of BOM operations. Its members name rows by integer paths,
 * name tabs or schemes by index, and pass native window handles as IntPtr. The file also holds a
 * two-field sort state and a delegate that loads strings by resource number.
 */
using System;

namespace DallaNo
{
    /// <summary>
    /// Extends IDisposable, so holders release an implementation through Dispose or a using block;
    /// Terminate is a separate member, and the two are not linked in this declaration.
    /// </summary>
    public interface IGlobalBOMMessage : IDisposable
    {
        #region BOM methods
        /// <summary>
        /// A single row is named by one int[] path, while members that act on several rows, such as
        /// RenumberItems or OpenComponents, take int[][] with one path per row.
        /// </summary>
        bool AddBOMOverride(int nTab, int[] path, string param, string val, long time, int[] srcMaterialPath);
        bool SetRollupDisplayFilter(int nPane, int nDisplay);
        bool RefreshViewData(int schemeIdIndex);
        bool CanRenumber(int schemeIdIndex, int[][] selOrderPath);
        bool RenumberItems(
            int nTab, 
            int[][] parentPaths, 
            int[][] rowIndicesArray, 
            int[][] rowItemIdsArray, 
            bool bAllRows, 
            string[] startValues, 
            string[] increments, 
            int[] iLockedArray);
        void SetCalculateMassProperties(bool bCalc);
        void UpdateMassProperties();
        /// <summary>
        /// IntPtr parameters named bom_editor_window carry a native window handle rather than a
        /// managed Form reference.
        /// </summary>
        void ExportBOMData(int nTab, string[] structuredFields, string[] partsonlyFields, IntPtr bom_editor_window);
        void InsertBOMDataIntoNB(int nTab, string[] structuredFields, string[] partsonlyFields, IntPtr bom_editor_window);
        bool EnableBOMView(int schemeIdIndex, int nEnable);
        bool InitUnitPopup(int schemeIdIndex, int[] path);
        bool InitParamPopup(int schemeIdIndex, int[] path);
        bool InitMaterialDropDown(int schemeIdIndex, int[] path);
        bool InitAppearanceDropDown(int schemeIdIndex, int[] path);
        bool IsBOMViewEnabled(int schemeIdIndex);
        bool AddCustomIPropColumn(string colname, int propID, int nType, int nTab, int iVisible);
        void AddCustomIPropColumnsToBOM(int nTab);
        bool ClearCustomIPropColumnsCache();
        string LoadResourceString(uint resID);
        bool SetItemState(int nTab, int[] path, uint expand, uint state);
        void BOMInitializationFinished();
        bool CanBOMViewBeDisabled(IntPtr bom_editor_window);
        int CheckReadOnlyProp(int nTab, int[] path, string param);
        int CheckInvalidMaterial(int nTab, int[] path, string val, int[] materialPath);
        int CheckCustomIPropertyReadOnly(int nTab, int[] path);
        bool AddCustomIProperty(int nTab, int[] path, string param);
        void UpdateViewProperties(int nTab, IntPtr bom_editor_window);
        bool SetDetailId(int nTab, int[] path, string val);
        bool LockDetailId(int nTab, int[] path, int iLock);
        bool PrepareSort(string[] field_names, int schemeIdIndex, IntPtr bom_editor_window);
        int CompareValues(int nTab, string value1, string value2, string param);
        int CompareNumericCustomIProperty(string value1, string value2);
        bool ReorderItem(int nTab, int[] path, uint[] rowIndices, uint[] rowItemIds);
        /// <summary>
        /// Returns an int and also reports four renumbering settings through out parameters, which
        /// C# requires an implementation to assign before it returns.
        /// </summary>
        int PrepareRenumber(int nTab, bool allRows, int[] path, IntPtr bom_editor_window, out bool newAllRows, out string startvalue, out int increment, out bool allLevels);
        int CanEnableShowModelData(int nTab, int[] path);
        bool ShowModelData(int nTab, int[] path);
        bool ClearModelData();
        bool UpdateRow(int nSchemeIdIndex, int[] path, int schemeNeedUpdate, int nTab);
        bool IsFactoryBOM();
        bool IsiComponentFactoryBOM();
        bool SetRowMerge(IntPtr bom_editor_window);
        /// <summary>
        /// Factory member queries return a bool together with an out string name, in the try-get
        /// style.
        /// </summary>
        bool GetNextFactoryMember(int pos, out string memberName);
        bool GetActiveFactoryMember(out string memberName);
        bool IsFactoryMemberColumnName(string internalFieldName);
        bool IsValidFactoryMemberColumnName(string internalFieldName);
        void RestoreStdQtyColumns(int schemeIdIndex, int itemQtyVisiblePos, int totalQtyVisiblePos);
        void AddAssmFactoryMemberColumns(int schemeIdIndex, int itemQtyVisiblePos, int totalQtyVisiblePos);
        void SetStdColumnVisibility(int nTab, string fieldName, int visibleIndex);
        int ChangeColumnVisibility(int nTab, string fieldName, int visibleIndex, int customIProp);
        bool PopulateColumnValue(int nTab, int[] path, string fieldName, int customIProp);
        void ExpandItem(int nTab, int[] path, bool useModelData);
        /// <summary>
        /// Formula and BuildFormula hand the formula text back through an out string beside their
        /// int result.
        /// </summary>
        int Formula(int nTab, int[] path, string fieldName, int customIProp, out string formula);
        int BuildFormula(int nTab, int[] path, bool bIsOverride, string fieldName, out string formula, IntPtr bom_editor_window);
        int DoBOMErrorPrompt(int errorId);
        void SuspendBOMRequestRefresh(bool suspend);
        void Terminate();
        void BuildSelection(int nTab, int[] path, int[] parentPath);
        void EndBuildSelection();
        void ClearSelection();
        bool CanOpenComponent(int nTab, int[] path);
        void OpenComponents(int nTab, int[][] Paths);
        void ImportLayouts(IntPtr bom_editor_window);
        void ExportLayouts(IntPtr bom_editor_window);
        bool IsLWResolvedState();
        void ShowHelpInfo();
        void RequestCustomContextMenu(int nTab, int[][] Paths);
        void ExecuteCustomContextMenuItem(int nTab, int[][] Paths, string contextMenuItemName);
        string GetRegistrySystemPreferencesKeyString();
        void CreateVirtualComponent(IntPtr bom_editor_window);
        bool DeleteOverrides(int nTab, int[][] paths, string[] names, bool bRecursive);
        bool CanOverride(int nTab, int[] path);
        bool CreateOverrides(int nTab, int[][] paths, string[] names, int[] types, bool bRecursive);
        void GetPassivePaths(int nTab, int[] path, out string paths);
        /// <summary>
        /// These two members take the window handle first and the tab second, the reverse of the
        /// other members, so argument order needs checking at each call.
        /// </summary>
        int DoShowHideRows0Qty(IntPtr bom_editor_window, int nTab);
        int DoAllowAutomaticReNumbering(IntPtr bom_editor_window, int nTab);
        bool IsRowMergeEnabled();
        bool Is0QtyEnabled();
        bool IsAutomaticRenumberingAllowed();
        #endregion BOM methods
    }

    /// <summary>
    /// Pairs an index with a WinForms SortOrder. A default SortState has m_index 0 and m_order
    /// SortOrder.None, since None is that enum's zero value.
    /// </summary>
    internal struct SortState
    {
        public int m_index;
        public System.Windows.Forms.SortOrder m_order;
    }

    /// <summary>
    /// Maps a uint resource number to a string, the same shape as LoadResourceString on the
    /// interface, so an implementation's method group can be assigned to it.
    /// </summary>
    internal delegate string LoadStringFromResourceMethod(uint resIndex);
}

namespace Autodesk.Inventor.InvAIRLookResources
{
    /// <summary>
    /// The host's side of the ribbon: runs the commands that ribbon, menu and toolbar clicks name, undoes and
    /// redoes to a transaction, and tells the host's version. The ribbon content's bridge implements it.
    /// </summary>
    public interface InvInternalCmdHandler
    {
        void PreExecuteCommand();

        bool ExecuteCommand(string internalCmd, string sSubId);

        void OnUndoCommandByID(int ID);

        void OnRedoCommandByID(int ID);

        void GetInventorVersion(out string inventorVer);

        void GetProductReleaseYear(out string year);

        bool UpdateRibbonLineComboUI(string strInternalName, out bool bNeedsUpdate, out string[] Items, out System.IntPtr[] ItemImages, ref int nLastTransfered, out int nSelectedItem);

        void InitializeRibbonCombo(InvFlowRibbonComboBox combo);

        void RibbonComboSelectionChanged(string strUID, string[] Items, int nCount, int nSelectedItem, Autodesk.Windows.RibbonItem ComboItem);

        bool IsCommandEnabled(string strInternalName, out bool bIsActive, out int isVisible, out string label);

        bool GetConstructionEnvironmentEnabledFlag();

        bool IsCommandBuildIn(string cmdInternalName);
    }
}

// An item of the host's combo box.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonComboBoxItem : Autodesk.Windows.RibbonButton
    {
        /// <summary>The id of the combo box the item belongs to.</summary>
        public string UID { get; set; }
    }
}

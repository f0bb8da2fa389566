namespace Autodesk.Inventor.UiaModel.Custom
{
    /// <summary>
    /// Common base of the custom UI Automation pattern interfaces.
    /// </summary>
    public interface IUIAutomationPattern
    {
    }
}

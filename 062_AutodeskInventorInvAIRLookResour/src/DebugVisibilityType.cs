namespace Autodesk.Inventor.InvAIRLookResources
{
    /// <summary>A kind of debug UI that the host may show; its value goes to the host as an int.</summary>
    public enum DebugVisibilityType
    {
    }
}

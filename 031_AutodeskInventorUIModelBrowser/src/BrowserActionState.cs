namespace Autodesk.Inventor.UIModel.Browser
{
    /// <summary>The state of one of a node's action buttons, as the host sets it (SetActions).</summary>
    public class BrowserActionState
    {
        public BrowserActionState(bool bClickable)
        {
            IsClickable = bClickable;
        }

        public bool IsClickable { get; private set; }
    }
}

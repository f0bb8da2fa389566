using Autodesk.Inventor.UiaModel;
using UIAutomationClient;

namespace Autodesk.Inventor.UiaPlayer
{
    /// <summary>
    /// This player handles the objects of type "FrameWnd". The player is subscribed
    /// to "FrameWnd" as the SourceOrigin object and will only play if the current top level entry
    /// found in the xml has that Id. The target is looked up by its AutomationId below the
    /// main application element.
    /// </summary>
    [UISource( AutomationObjectSource.FrameWnd )]
    class FrameWindowActionPlayer : UiaActionPlayer
    {
        public FrameWindowActionPlayer()
        {
        }

        protected override IUIAutomationElement _FindTarget( UserActionBase action )
        {

            // Returning null when the application element is absent leaves the target unresolved
            // rather than searching from the desktop root.
            IUIAutomationElement parent = UiaContext.FindInventor();
            if (parent == null)
            {
                return null;
            }
            return UiaContext.FindByAutomationId( parent, action.AutomationId );
        }
    }
}

using System.Linq;
using Autodesk.UiaSupport;
using Autodesk.Inventor.UiaModel;
using UIAutomationClient;
using win32;

namespace Autodesk.Inventor.UiaPlayer
{
   /// <summary>
   /// Player for buttons; the button lookup is left entirely to UiaContext.FindButton.
   /// </summary>
   [UISource(AutomationObjectSource.Button)]
   class ButttonActionPlayer : UiaActionPlayer
   {
      /// <summary>
      /// Finds the invokable child element that has the target Id value within its descendants. This may return "null".
      /// </summary>
      /// <param name="action"></param>
      /// <returns></returns>
      protected override IUIAutomationElement _FindTarget(UserActionBase action)
      {
        // Use UiaContext.FindButton which will attempt to resolve the button from all the parent candidates
        // under the 'foreground' window.
        return UiaContext.FindButton(action.AutomationId);
      }
   }
}

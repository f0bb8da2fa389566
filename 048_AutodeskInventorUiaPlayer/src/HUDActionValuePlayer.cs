/*
 * Plays actions against the editing HUD dialog on the UiaThread.Inventor thread that the
 * constructor selects. _FindTarget finds the HUD window and searches only its direct children for
 * the action's automation id. XML validations may play at once, skipping the base 2000 ms wait,
 * and append the HUD's dumped XML to CaseResult as an XmlResult. Other validations go to the base,
 * which does nothing.
 */
using Autodesk.Inventor.UiaModel;
using System;
using System.Linq;
using System.Xml;
using TESTSERVERLib;

namespace Autodesk.Inventor.UiaPlayer
{
    [UISource(AutomationObjectSource.HUD)]
    class HUDActionValuePlayer : UiaActionPlayer
    {
        public HUDActionValuePlayer()
        {
            this.RunOnThread = UiaThread.Inventor;
        }

        protected override UIAutomationClient.IUIAutomationElement _FindTarget(UserActionBase action)
        {
            var hwnd = NativeHelper.FindHUDDialog();
            // With no HUD window there is no target, so this throws instead of returning null.
            if (hwnd == IntPtr.Zero)
                throw new PlayerException("Failed to find any editing hud!");
            else
            {
                var hudRoot = UiaContext.Automation.ElementFromHandle(hwnd);
                // TreeScope_Children matches only the root's immediate children, never deeper
                // descendants.
                return UiaContext.FindByAutomationId(hudRoot, action.AutomationId, UIAutomationClient.TreeScope.TreeScope_Children);
            }
        }

        protected override bool _CanPlay(UserActionBase action, UserActionContext ctx)
        {
            if (action is XmlValidation)
            {//We run Xml validations on the HUD if it's found, the Q guarantees to call XmlValidations first
                return true;
            }
            else
                return base._CanPlay(action, ctx);
        }

        protected override void _Play(ActionValidation action)
        {
            if (action is XmlValidation)
            {
                var hwnd = NativeHelper.FindHUDDialog();
                //Get the editing HUD's Xml and do the comparison
                string xmlString = UiaTerm.Instance.DumpHUD((ulong)hwnd);
                // An empty or null dump throws rather than recording an empty result.
                if (!string.IsNullOrEmpty(xmlString))
                {
                    var xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(xmlString);
                    CaseResult.Append(new XmlResult() { Node = xmlDoc });
                }
                else
                {
                    throw new PlayerException("Cannot dump HUD!");
                }
            }
            else
            {
                base._Play(action);
            }
        }
    }
}

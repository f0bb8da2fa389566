/*
 * Replays recorded user actions against Inventor's active scene view through UI Automation and
 * turns validations into captured results. To find a target, it asks the Inventor dispatcher
 * thread for the scene view window handle, wraps the handle as an automation element and searches
 * its item container by automation id. When the window or the item is missing, _CanPlay marks the
 * action as skipped rather than failing it. Mouse values are written through the target's Value
 * pattern. Bitmap and XML validations capture the canvas image, and for XML also the scene graph,
 * and append both to CaseResult.
 */
using System;
using UIAutomationClient;
using Autodesk.Inventor.UiaModel;
using System.Windows;
using System.Windows.Threading;

namespace Autodesk.Inventor.UiaPlayer
{
    [UISource(AutomationObjectSource.SceneView)]
    class SceneViewActionPlayer : UiaActionPlayer
    {
        public SceneViewActionPlayer()
        {

        }

        /// <summary>
        /// Selections and validations are accepted before any target lookup, so they play even when
        /// the scene view has no matching item. Every other action is skipped unless _FindTarget
        /// finds its item.
        /// </summary>
        protected override bool _CanPlay(Autodesk.Inventor.UiaModel.UserActionBase action, UserActionContext ctx)
        {
            if (action is UserActionSelection)
                return true;
            if (action is BitmapValidation || action is XmlValidation)
                return true;
            // Returning true with Status set to Skip lets the caller move past an action whose
            // item is absent instead of treating it as unplayable.
            if (_FindTarget(action) is null)
            {
                ctx.Status = ActionStatus.Skip;
                return true;
            }
            return base._CanPlay(action, ctx);
        }

        protected override void _Play(Autodesk.Inventor.UiaModel.UserActionSelection action)
        {

        }
        /// <summary>
        /// Returns null when no scene view is active. When a scene view exists but its element does
        /// not expose the item container pattern, it throws PlayerException, so that case stops
        /// playback instead of skipping.
        /// </summary>
        protected override IUIAutomationElement _FindTarget(UserActionBase action)
        {
            IntPtr hSceneView = _FindActiveSceneViewHwnd();
            if (hSceneView == IntPtr.Zero)
            {
                return null;
            }

            IUIAutomationElement sceneViewElement = UiaContext.Automation.ElementFromHandle(hSceneView);
            IUIAutomationItemContainerPattern pattern = sceneViewElement.GetCurrentPattern(10019) as IUIAutomationItemContainerPattern;
            if (pattern is null)
            {
                throw new PlayerException("Can't find the ItemContainer Pattern!");
            }

            // A null start element makes the item container search begin at its first item. The
            // result is the first item whose automation id equals the action's, or null.
            IUIAutomationElement ret = pattern.FindItemByProperty(null, 30011, action.AutomationId); // 30011 == AutomationIdId
            return ret;
        }

        private IntPtr _FindActiveSceneViewHwnd()
        {
            // The handle is requested synchronously on the Inventor dispatcher thread; IntPtr.Zero
            // means no scene view is active.
            IntPtr hSceneView = UiaPlayer.InventorDispatcher.Invoke(
                new Func<IntPtr>(
                    () =>
                    {
                        return UiaTerm.Instance.GetActiveSceneViewHwnd();
                    }
                )
            );

            return hSceneView;
        }

        private void _PlayMouse(MouseAction mouseAction)
        {
            // Target must already be resolved before this runs. When Target has no Value pattern,
            // the mouse action is dropped without error.
            IUIAutomationValuePattern pattern = Target.GetCurrentPattern(10002 /*ValuePatternId*/) as IUIAutomationValuePattern;
            if (pattern != null)
            {
                pattern.SetValue(mouseAction.NewValue);
            }
        }


        protected override void _Play(UserActionValue action)
        {
            MouseAction mouseAction = action as MouseAction;
            if (mouseAction is not null)
            {
                // Only mouse-down actions run with the automation object's current AutoSetFocus
                // setting. All other mouse actions, and every non-mouse value action, run with it
                // switched off for the duration of the call.
                if (MouseActions.IsMouseDownAction(mouseAction))
                {
                    _PlayMouse(mouseAction);
                }
                else
                {
                    // Play the action without AutoSetFocus because it will be unexpected
                    UiaContext.PlayWithoutAutoSetFocus(() => _PlayMouse(mouseAction));
                }
            }
            else
            {
                // Play the action without AutoSetFocus because it will be unexpected
                UiaContext.PlayWithoutAutoSetFocus(() => base._Play(action));
            }
        }

        protected override void _Play(ActionValidation action)
        {
            if (action is BitmapValidation)
            {
                CaptureScreen(action.Name, "");
            }
            else if (action is XmlValidation)
            {
                // Attach Scene graph to Document Node

                string sceneXML = Helpers.GetSceneXml();
                if (string.IsNullOrEmpty(sceneXML))
                {
                    throw new PlayerException("Document XML is empty!");
                }
                System.Xml.XmlDocument sceneXmlDoc = new System.Xml.XmlDocument();
                sceneXmlDoc.LoadXml(sceneXML);

                XmlResult result = new XmlResult();
                // The first element named document anywhere in the scene XML receives the result.
                // A document without name or type attributes is recorded as it is, with no display
                // list.
                result.Node = sceneXmlDoc.SelectSingleNode("descendant::document");
                var name = result.Node.Attributes["name"];
                var type = result.Node.Attributes["type"];
                if (name is not null && type is not null && (type.InnerText == "drawing" ||
                                                            type.InnerText == "presentation"))
                {
                    // drawing or presentation have "displayxml"
                    string displayXML = Helpers.GetDisplayList(name.InnerText, type.InnerText, type.InnerText == "presentation");
                    System.Xml.XmlDocument displayXmlDoc = new System.Xml.XmlDocument();
                    displayXmlDoc.LoadXml(displayXML);
                    var displayList = displayXmlDoc.SelectSingleNode("/document/displayxml");
                    // displayList belongs to displayXmlDoc, so ImportNode copies the displayxml
                    // subtree into sceneXmlDoc first; appending a node owned by another
                    // XmlDocument would throw.
                    displayList = sceneXmlDoc.ImportNode(displayList, true);
                    result.Node.AppendChild(displayList);

                }

                // The "_xmlbmp" postfix keeps this capture's files apart from those of a plain
                // bitmap validation with the same action name.
                CaptureScreen(action.Name, "_xmlbmp");


                CaseResult.AppendDocumentXml(result);
            }
            else
            {
                base._Play(action);
            }
        }
        /// <summary>
        /// Each file name returned for the canvas becomes its own BitmapResult under the same
        /// action name. An empty list is raised as an error rather than recording a validation with
        /// no image.
        /// </summary>
        private void CaptureScreen(string actionName, string postfix = "")
        {
            Array fileNames = Helpers.SaveCanvasImage(actionName, postfix);
            if (0 == fileNames.Length)
            {
                throw new PlayerException("Failed to save the canvas image - Image file name is empty");
            }
            foreach (String fileName in fileNames)
            {
                BitmapResult result = new BitmapResult();
                result.Name = actionName;
                result.FilePath = fileName;

                CaseResult.Append(result);
            }
        }
    }

}

/*
 * Answers two questions about a browser selection: whether its model states may be changed from
 * the top document, and whether a browser node's parent resolves to the application object.
 * Neither method keeps state.
 */
using System.Linq;
using Inventor;
using System.Windows;

using Autodesk.iLogic.Common.Utility;
using InventorApp = Inventor.Application;
using Autodesk.iLogic.Runtime;
using Autodesk.iLogic.Vault;

namespace iLogic.MainDialogs
{
    internal class CaptureLogic
    {
        static internal bool CanChangeModelState(Inventor.Document topDoc, object objectFromBrowser,
            Inventor.ComponentOccurrence containingOccurrence)
        {
            // For an occurrence, the answer is false unless the occurrence sits directly in the
            // top document's assembly; when it does, ModelStateUtils decides whether it is a
            // model-state member.
            if (containingOccurrence != null)
            {
                var objDoc = containingOccurrence.Parent.Document;
                if (topDoc != objDoc)
                {
                    // We can't allow modifying model states for an occurrence from anther assembly doc (any levels up)
                    return false;
                }

                return ModelStateUtils.IsModelStateMember(containingOccurrence, true);
            }
            else if (objectFromBrowser is Inventor.ModelState modelState)
            {
                // Substitute model states are refused outright.
                if (modelState.ModelStateType == Inventor.ModelStateTypeEnum.kSubstituteModelStateType)
                {
                    return false;
                }
                // A model state of the top document may be changed only when that document is a
                // model-state factory. Model states belonging to any other document fall through
                // and return false.
                if (modelState.Parent.Document == topDoc)
                {
                    return ModelStateUtils.IsModelStateFactory(topDoc);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the node is a browser node whose parent is also a browser node
        /// and that parent resolves to the application object type; every other input returns
        /// false.
        /// </summary>
        static internal bool IsSubstitutesFolderNode(NativeObjectFromBrowser nofb)
        {
            if (nofb.InventorType == Inventor.ObjectTypeEnum.kBrowserNodeObject) 
            { 
                if (nofb.BrowserNode.Parent is Inventor.BrowserNode parentNode)
                {
                    var parentNofb = new NativeObjectFromBrowser(parentNode);
                    return parentNofb.InventorType == Inventor.ObjectTypeEnum.kApplicationObject;
                }
            }
            return false;
        }
    }
}

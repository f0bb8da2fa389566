/*
 * Connects the core UI builder to the add-in by forwarding parameter renames to document attribute
 * storage and by creating form objects for rule code.
 */
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.UiBuilderStorage;
using Autodesk.iLogic.Interfaces;
using Inventor;

namespace iLogic.UiBuilderConnect
{
    internal class UiBuilderAddinGlue : UiBuilderGlue
    {
        public void RenameParameter(Document doc, string oldName, string newName)
        {
            UiAttributeStorageOperations.RenameParameter(doc, oldName, newName);
        }

        public IiLogicForm CreateFormObjectForRuleCode(Document doc, Application app)
        {
            return new iLogicForm(doc, app);
        }
    }
}

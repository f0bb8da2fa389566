namespace Autodesk.iLogic.Core.UiBuilderStorage
{
    /// <summary>
    /// The add-in's side of the forms (the forms library is the add-in's); the core keeps it for the add-in.
    /// </summary>
    public interface UiBuilderGlue
    {
        /// <summary>The form object of rule code for a document (the add-in's iLogicForm).</summary>
        Autodesk.iLogic.Interfaces.IiLogicForm CreateFormObjectForRuleCode(Inventor.Document doc, Inventor.Application app);
    }
}

namespace Autodesk.iLogic.Core.Automation
{
    using Autodesk.iLogic.Interfaces;
    using Inventor;

    /// <summary>
    /// The standard objects of rule code for one document, as 011's StandardObjectFactory hands them out once the core
    /// has loaded: the form object that the add-in's forms glue makes (none while the add-in has handed in no glue).
    /// </summary>
    public sealed class StandardObjectProvider : IStandardObjectProvider
    {
        public StandardObjectProvider(Document doc, iLogicCentral central)
        {
            iLogicForm = central.UiBuilderGlue?.CreateFormObjectForRuleCode(doc, central.Application);
        }

        public IiLogicForm iLogicForm { get; }

        public void Dispose()
        {
        }
    }
}

namespace Autodesk.iLogic.Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// The iLogic forms of a document (Show, Close) and the global forms (ShowGlobal, CloseGlobal),
    /// as rule code reaches them.
    /// </summary>
    public interface IiLogicForm
    {
        IEnumerable<string> FormNames { get; }

        IEnumerable<string> GlobalFormNames { get; }

        bool EnablePositionAndSizeSaving { get; set; }

        FormReturnValue Show(string formName, FormMode Mode = FormMode.kDefault);

        FormReturnValue ShowGlobal(string formName, FormMode Mode = FormMode.kDefault);

        void Close(string formName);

        void CloseGlobal(string formName);

        void CloseAllForms();
    }
}

using System.Threading.Tasks;
using Autodesk.UiaSupport;

namespace Autodesk.UIModel.Events
{
    // This interface is to move the interaction code for module specific code into the
    // assembly of the respective module.
    internal interface IAutoCompleteProvider
    {
        /// <summary>
        /// Modules implement this so their completion logic stays in their own assembly.
        /// </summary>
        Task<string[]> GetFullList();
        bool CanActivateAutoComplete();

        void OnAutoCompleteAccepted(bool bFromEnterKey);

        // autocompletion list with multiple tokens seperated by commas. For instance project settings search paths.
        bool UseTokenizedAutoComplete();
    }
}

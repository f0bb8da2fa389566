using System;
using Autodesk.iLogic.Types;
using Inventor;

namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// Allows dispose pattern using scopes to set and restore model states MemberEditScope between
    /// FromComponent or FromDocument with Restore.
    /// </summary>
    public class ModelStatesGlobalScope : IDisposable
    {
        private readonly Document _doc;
        private readonly ModelStates _modelStates;
        private readonly MemberEditScopeEnum _savedEditScope;
        private readonly ObjectCollection _savedModelStatesInEdit;
        private bool _disposed;

        public ModelStatesGlobalScope(Document document)
        {
            _doc = document;

            //check factory to find model states, then save current scope
            if (document is PartDocument)
            {
                var partComponentDefinition = (document as PartDocument).ComponentDefinition;
                if (partComponentDefinition.IsModelStateFactory)
                {
                    _modelStates = partComponentDefinition.ModelStates;
                }
            }
            else if (document is AssemblyDocument)
            {
                var assemblyComponentDefinition = (document as AssemblyDocument).ComponentDefinition;
                if (assemblyComponentDefinition.IsModelStateFactory)
                {
                    _modelStates = assemblyComponentDefinition.ModelStates;
                }
            }

            //set to global scope, if found and not already
            if (_modelStates != null)
            {
                _savedEditScope = _modelStates.MemberEditScope;
                if (_savedEditScope == MemberEditScopeEnum.kModelStatesInEdit)
                {
                    // The in-edit collection is kept because restoring it also restores the
                    // kModelStatesInEdit scope.
                    _savedModelStatesInEdit = _modelStates.ModelStatesInEdit;
                }
                if (_modelStates.MemberEditScope != MemberEditScopeEnum.kAllModelStates)
                {
                    _modelStates.MemberEditScope = MemberEditScopeEnum.kAllModelStates;
                }
            }
        }

        /// <summary>
        /// Perform restore of edit scope on the document if saved from rule execute.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                // Restores only if the scope differs from the saved value.
                if (_modelStates != null && _modelStates.MemberEditScope != _savedEditScope)
                {
                    if (_savedModelStatesInEdit != null)
                    {
                        _modelStates.ModelStatesInEdit = _savedModelStatesInEdit;
                    }
                    else
                    {
                        _modelStates.MemberEditScope = _savedEditScope;
                    }
                }
                _disposed = true;
            }
        }
    }
}

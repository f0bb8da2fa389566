/*
 * Strips iLogic rules from one Inventor document: the main document first, then, for an assembly,
 * the document of each substitute model state. Before deleting, the attribute sets of a document
 * that is not fully open are enumerated to force its remaining data to load.
 */
using Autodesk.iLogic.Interfaces;
using Inventor;

#pragma warning disable 1591

namespace Autodesk.iLogic.iCopy
{
    /// <summary>
    /// Manages deletion of iLogic objects from an Inventor document.
    /// </summary>
    internal class iLogicRemover
    {
        /// <summary>
        /// Constructs an object for processing the given document.
        /// </summary>
        /// <param name="doc_in"></param>
        public iLogicRemover(Document doc_in)
        {
            doc = doc_in;
        }

        public void DeleteiLogicObjects()
        {
            var iLogicAuto = iCopyController.Instance.iLogicAutomation;
            // The returned count is discarded here; only the side effect of enumerating is needed.
            TriggerRuleMigration();
            iLogicAuto.DeleteAllRulesInDocument(doc);

            DeleteAllRulesInSubstitutes(iLogicAuto);
        }

        private void DeleteAllRulesInSubstitutes(IiLogicAutomation iLogicAuto)
        {
            // also need to check sub items in the assembly...
            if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
            {
                AssemblyComponentDefinition compDef = (doc as AssemblyDocument).ComponentDefinition;

                ModelState activeModelState = compDef.ModelStates.ActiveModelState;
                bool mustReactivate = false;

                foreach (ModelState ms in compDef.ModelStates)
                {
                    if (ms.ModelStateType == ModelStateTypeEnum.kSubstituteModelState)
                    {
                        // Activating a substitute changes the assembly's active model state, so
                        // the original state is captured beforehand and restored after the loop,
                        // but only if at least one substitute was activated.
                        ms.Activate();
                        mustReactivate = true;

                        Document subDoc = ms.Document as Document;

                        iLogicAuto.DeleteAllRulesInDocument(subDoc);
                    }
                }
                if (mustReactivate)
                {
                    activeModelState.Activate();
                }
            }
        }

        private int TriggerRuleMigration()
        {
            if (doc.Open)
            {
                // A fully open document needs no forced load and reports a count of zero.
                return 0;
            }

            int attSetCount = 0;

            foreach (AttributeSet attSet in doc.AttributeSets)
            {
                attSetCount++;
            }

            return attSetCount;
        }

        Document doc;
    }
}

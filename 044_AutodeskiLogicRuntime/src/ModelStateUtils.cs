using Inventor;

namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// Model-state facts of documents, component definitions and occurrences. Only part and
    /// assembly definitions have model states.
    /// </summary>
    public static class ModelStateUtils
    {
        /// <summary>
        /// True if the document is a member document of a model-state factory.
        /// </summary>
        public static bool IsModelStateMember(Document doc)
        {
            return IsMember(DefinitionOf(doc));
        }

        /// <summary>
        /// True if the occurrence shows a member document; with orFactory also when it shows the
        /// factory itself.
        /// </summary>
        public static bool IsModelStateMember(ComponentOccurrence occ, bool orFactory)
        {
            ComponentDefinition definition = occ.Definition;
            return IsMember(definition) || (orFactory && IsFactory(definition));
        }

        public static bool IsModelStateFactory(Document doc)
        {
            return IsFactory(DefinitionOf(doc));
        }

        /// <summary>
        /// The model states of a part or assembly definition, or null for any other definition.
        /// </summary>
        public static ModelStates GetModelStates(ComponentDefinition definition)
        {
            return (definition as PartComponentDefinition)?.ModelStates ?? (definition as AssemblyComponentDefinition)?.ModelStates;
        }

        /// <summary>
        /// The model states of a part or assembly, or null for any other document.
        /// </summary>
        public static ModelStates GetModelStates(Document doc)
        {
            return GetModelStates(DefinitionOf(doc));
        }

        /// <summary>
        /// The factory document of a member document; any other document is its own factory.
        /// </summary>
        public static Document GetFactoryDocument(Document doc)
        {
            ComponentDefinition definition = DefinitionOf(doc);
            if (!IsMember(definition))
                return doc;
            return (definition as PartComponentDefinition)?.FactoryDocument ?? ((AssemblyComponentDefinition)definition).FactoryDocument;
        }

        internal static ComponentDefinition DefinitionOf(Document doc)
        {
            return (ComponentDefinition)(doc as PartDocument)?.ComponentDefinition ?? (doc as AssemblyDocument)?.ComponentDefinition;
        }

        private static bool IsMember(ComponentDefinition definition)
        {
            return ((definition as PartComponentDefinition)?.IsModelStateMember ?? (definition as AssemblyComponentDefinition)?.IsModelStateMember) == true;
        }

        private static bool IsFactory(ComponentDefinition definition)
        {
            return ((definition as PartComponentDefinition)?.IsModelStateFactory ?? (definition as AssemblyComponentDefinition)?.IsModelStateFactory) == true;
        }

        /// <summary>
        /// Whether the document is the substitute of an assembly: a part made to stand for it, shown in its substitute
        /// model state.
        /// </summary>
        public static bool IsSubstituteModelStateDocument(Document doc)
        {
            ModelStates states = GetModelStates(doc);
            return states != null && states.ActiveModelState?.ModelStateType == ModelStateTypeEnum.kSubstituteModelStateType;
        }
    }
}

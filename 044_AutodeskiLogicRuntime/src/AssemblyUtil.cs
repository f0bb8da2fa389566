using System;
using Autodesk.iLogic.Runtime.Resources;
using Autodesk.iLogic.Types;
using Inventor;

namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// Finds what a rule names in a document or in one of its components.
    /// </summary>
    public static class AssemblyUtil
    {
        /// <summary>
        /// Finds the entity named entityName in the document, or in the given component (then as a
        /// proxy in the document's space). The named entities are the work points, by their names.
        /// Null when there is none.
        /// </summary>
        public static readonly Func<Document, ComponentArgument, string, string, object> FindEntity = FindNamedEntity;

        private static object FindNamedEntity(Document document, ComponentArgument component, string entityName, string visibleCallerName)
        {
            if (ComponentArgument.IsContainingAssembly(component))
                return FindWorkPoint(WorkPointsOf(ModelStateUtils.DefinitionOf(document)), entityName);

            var occurrence = (ComponentOccurrence)FindComponent(document, component, visibleCallerName, entityName);
            object entity = FindWorkPoint(WorkPointsOf(occurrence.Definition), entityName);
            if (entity == null)
                return null;
            occurrence.CreateGeometryProxy(entity, out object proxy);
            return proxy;
        }

        // Only part and assembly definitions have work points.
        private static WorkPoints WorkPointsOf(ComponentDefinition definition)
        {
            return (definition as PartComponentDefinition)?.WorkPoints ?? (definition as AssemblyComponentDefinition)?.WorkPoints;
        }

        private static WorkPoint FindWorkPoint(WorkPoints workPoints, string name)
        {
            if (workPoints == null)
                return null;
            foreach (WorkPoint workPoint in workPoints)
            {
                if (workPoint.Name == name)
                    return workPoint;
            }
            return null;
        }

        /// <summary>
        /// The component occurrence that the argument holds, or the one of that name in the assembly.
        /// </summary>
        /// <exception cref="ArgumentException">The document has no such component.</exception>
        public static object FindComponent(Document document, ComponentArgument component, string visibleCallerName, string entityName)
        {
            if (component.Occurrence != null)
                return component.Occurrence;
            if (document is AssemblyDocument assembly)
            {
                foreach (ComponentOccurrence occurrence in assembly.ComponentDefinition.Occurrences)
                {
                    if (occurrence.Name == component.Name)
                        return occurrence;
                }
            }
            throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                      ExceptionMsgs.ComponentNotFound, ComponentArgument.GetDisplayName(component)));
        }
    }
}

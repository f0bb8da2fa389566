using Inventor;

namespace Autodesk.iLogic.Types
{
    /// <summary>
    /// The component that a rule names for a lookup: by its name or as an occurrence. Null stands
    /// for the containing document itself.
    /// </summary>
    public class ComponentArgument
    {
        public ComponentArgument(string name)
        {
            Name = name;
        }

        public ComponentArgument(ComponentOccurrence occurrence)
        {
            Occurrence = occurrence;
            Name = occurrence.Name;
        }

        public string Name { get; }

        public ComponentOccurrence Occurrence { get; }

        public static implicit operator ComponentArgument(string name)
        {
            return name == null ? null : new ComponentArgument(name);
        }

        /// <summary>
        /// True when the argument names no component, so the lookup is in the document itself.
        /// </summary>
        public static bool IsContainingAssembly(ComponentArgument component)
        {
            return component == null || (component.Occurrence == null && string.IsNullOrEmpty(component.Name));
        }

        public static string GetDisplayName(ComponentArgument component)
        {
            return component == null ? string.Empty : component.Name;
        }
    }
}

// Stand-in for the CAD host's API: an add-in's change definitions by internal name; a second one under a name is refused.
namespace Inventor
{
    using System;
    using System.Collections.Generic;

    public class ChangeDefinitionsObject : ChangeDefinitions
    {
        internal readonly Dictionary<string, ChangeDefinitionObject> Definitions = new Dictionary<string, ChangeDefinitionObject>();

        public ChangeDefinition Add(string InternalName, string DisplayName)
        {
            if (Definitions.ContainsKey(InternalName))
            {
                throw new ArgumentException("A change definition " + InternalName + " exists already");
            }
            return Definitions[InternalName] = new ChangeDefinitionObject(this, InternalName, DisplayName);
        }

        /// <summary>The definition of that internal name; none throws.</summary>
        public ChangeDefinition this[object Index] =>
            Definitions.TryGetValue((string)Index, out ChangeDefinitionObject definition) ? definition : throw new ArgumentException("No change definition " + Index);
    }
}

// Stand-in for the CAD host's API: an add-in's change definitions, one an internal name.
namespace Inventor
{
    using System;
    using System.Collections.Generic;

    public class ChangeDefinitionsObject : ChangeDefinitions
    {
        internal readonly List<ChangeDefinitionObject> Definitions = new List<ChangeDefinitionObject>();

        internal ChangeDefinitionsObject(ChangeManagerObject manager)
        {
            Manager = manager;
        }

        internal ChangeManagerObject Manager { get; }

        public ChangeDefinition Add(string InternalName, string DisplayName)
        {
            if (Definitions.Exists(d => d.InternalName == InternalName))
            {
                throw new ArgumentException("A change definition named " + InternalName + " exists");
            }
            var definition = new ChangeDefinitionObject(this, InternalName, DisplayName);
            Definitions.Add(definition);
            return definition;
        }
    }
}

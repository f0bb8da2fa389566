// Stand-in for the CAD host's API: the host's command bars (the tools menus of parts and drawings, the assembly
// toolbar), found by one-based index or internal name.
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public partial class CommandBarsObject : CommandBars, ObjectsEnumerator
    {
        internal readonly List<CommandBarObject> Bars = new[] { "PartToolsMenu", "DrawingMangerToolsMenu", "AMxAssemblyStandardCmdBar" }
            .Select(name => new CommandBarObject(name)).ToList();

        public int Count => Bars.Count;

        public CommandBar this[object Index] =>
            Index is int index ? Bars[index - 1] : Bars.FirstOrDefault(b => b.InternalName == (string)Index) ?? throw new ArgumentException("No command bar " + Index);

        object ObjectsEnumerator.this[int Index] => Bars[Index - 1];

        public IEnumerator GetEnumerator() => Bars.GetEnumerator();
    }
}

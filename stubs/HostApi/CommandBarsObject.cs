// Stand-in for the CAD host's API: the host's command bars (the tools menus of parts and drawings, the assembly
// toolbar), found by one-based index or internal name.
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class CommandBarsObject : CommandBars, ObjectsEnumerator
    {
        internal readonly List<CommandBarObject> Bars = new[] { "PartToolsMenu", "DrawingMangerToolsMenu", "AMxAssemblyStandardCmdBar" }
            .Select(name => new CommandBarObject(name)).ToList();

        public int Count => Bars.Count;

        public CommandBar this[object Index] =>
            Index is int index ? Bars[index - 1] : Bars.FirstOrDefault(b => b.InternalName == (string)Index) ?? throw new ArgumentException("No command bar " + Index);

        object ObjectsEnumerator.this[int Index] => Bars[Index - 1];

        public IEnumerator GetEnumerator() => Bars.GetEnumerator();

        /// <summary>A new command bar of an add-in; a second bar of an internal name is refused.</summary>
        public CommandBar Add(string DisplayName, string InternalName, CommandBarTypeEnum CommandBarType = CommandBarTypeEnum.kRegularCommandBar, string ClientId = "")
        {
            if (Bars.Any(b => b.InternalName == InternalName))
                throw new ArgumentException("A command bar named " + InternalName + " exists");
            var bar = new CommandBarObject(InternalName);
            Bars.Add(bar);
            return bar;
        }
    }
}

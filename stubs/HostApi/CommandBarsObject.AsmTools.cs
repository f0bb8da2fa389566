// Stand-in for the CAD host's API: an add-in's own toolbar, added under an internal name that no bar has.
namespace Inventor
{
    using System;

    public partial class CommandBarsObject
    {
        public CommandBar Add(string DisplayName, string InternalName, CommandBarTypeEnum CommandBarType = CommandBarTypeEnum.kRegularCommandBar, object ClientId = null)
        {
            if (Bars.Exists(b => b.InternalName == InternalName))
            {
                throw new ArgumentException("A command bar named " + InternalName + " exists");
            }
            var bar = new CommandBarObject(InternalName);
            Bars.Add(bar);
            return bar;
        }
    }
}

// A usage record of the migration: a name and a value.
namespace Autodesk.InvSettingsMigratorUI
{
    public class CIPEvent
    {
        public CIPEvent(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public string Value { get; }
    }
}

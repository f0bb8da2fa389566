// The settings migrator: asks the host which custom settings of the earlier version can be migrated and migrates them.
namespace Autodesk.InvSettingsMigratorUI
{
    public class Migrator
    {
    }
}

// A kind of custom settings that the migrator moves from an earlier version; its value goes to the host as an int.
namespace Autodesk.InvSettingsMigratorUI
{
    public enum ECustomSettingsTypeEnum
    {
    }
}

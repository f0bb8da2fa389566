// What the settings migrator asks the host: whether a kind of custom settings can be migrated, migrate it, help.
namespace Autodesk.InvSettingsMigratorUI
{
    public interface IInvInterface
    {
        bool CanMigrate(ECustomSettingsTypeEnum eType, string ubi);

        bool Migrate(ECustomSettingsTypeEnum eType, string ubi);

        void RegisterHelpContext(string CustomSettingsHelpFileName, int CustomSettingsHelpContext, string CustomSettingsHelpId);

        void DisplayHelpContext(string CustomSettingsHelpFileName, int CustomSettingsHelpContext);
    }
}

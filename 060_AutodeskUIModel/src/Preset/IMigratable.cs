/*
 * Contract for an object that upgrades itself using a MigrateContext and reports the outcome as a
 * bool.
 */
namespace Autodesk.UIModel.Preset
{
    public interface IMigratable
    {
        bool MigrateUp(MigrateContext context);
    }
}

/*
 * Records the client IDs of the application's add-ins once, at construction, so the properties
 * report what was listed then and not later changes.
 */
using Inventor;
namespace iLogic.Utility;

internal class AddinCheck
{
    private readonly HashSet<string> addinClientIds = [];

    internal AddinCheck(Application app)
    {
        foreach (ApplicationAddIn addin in app.ApplicationAddIns)
        {
            addinClientIds.Add(addin.ClientId);
        }
    }

    internal bool TubeAndPipeLoaded => addinClientIds.Contains("{4D39D5F1-0985-4783-AA5A-FC16C288418C}");
    internal bool DynamicSimulationLoaded => addinClientIds.Contains("{24307C2D-2E7F-486F-94A0-0B45E11CB3F6}");
}

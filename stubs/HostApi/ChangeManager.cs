// Stand-in for the CAD host's API: the change manager: each add-in's change definitions, found by the add-in's client id.
namespace Inventor
{
    public interface ChangeManager
    {
        [System.Runtime.CompilerServices.IndexerName("Item")] ChangeDefinitions this[string ClientId] { get; }
        ChangeDefinitions Add(string ClientId);
    }
}

// Stand-in for the CAD host's API: an add-in's change definitions.
namespace Inventor
{
    public interface ChangeDefinitions
    {
        ChangeDefinition Add(string InternalName, string DisplayName);
        [System.Runtime.CompilerServices.IndexerName("Item")] ChangeDefinition this[object Index] { get; }
    }
}

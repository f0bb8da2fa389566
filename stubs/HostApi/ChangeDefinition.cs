// Stand-in for the CAD host's API: a change that an add-in makes to a document: its change processors run it.
namespace Inventor
{
    public interface ChangeDefinition
    {
        ChangeProcessor CreateChangeProcessor();
        void Delete();
    }
}

// Stand-in for the CAD host's API: finds the objects of a document by their attributes.
namespace Inventor
{
    public interface AttributeManager
    {
        ObjectCollection FindObjects(string AttributeSetName = "*", string AttributeName = "*", object AttributeValue = null);
    }
}

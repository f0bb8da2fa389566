/*
 * Finds the document that owns an object. Occurrences go through the assembly helper, layers use
 * their Parent property, and every other type uses its Document property. The result is null when
 * the value is not a Document.
 */
using Inventor;
namespace iLogic.Utility;

internal class GetDocument
{
    private GetDocument()
    {
    }

    public static Document? GetObjectDocument(object obj, ObjectTypeEnum invType)
    {
        Document? doc = null;

        if (invType == ObjectTypeEnum.kComponentOccurrenceObject)
            doc = iLogic.CadAssemblyUtil.DocFromComponentOccurrence(obj as ComponentOccurrence, false);
        else if (invType == ObjectTypeEnum.kLayerObject)
            doc = iLogic.CadObjectUtil.GetPropertyValue(obj, "Parent") as Document;
        else
            doc = iLogic.CadObjectUtil.GetPropertyValue(obj, "Document") as Document;

        return doc;
    }
}

/*
 * Resolves a name path of occurrences inside an assembly to the document its component uses. The
 * base document must be an assembly. A path that is not found, a suppressed occurrence or a
 * virtual component gives null; otherwise the occurrence definition's document is returned.
 */
using Inventor;
using iLogic;

namespace Autodesk.iLogic.Codeblocks.Client
{
    class ComponentDocumentUtils
    {
        internal static global::Inventor.Document GetComponentDocument(global::Inventor.Document baseDoc, string[] componentPath)
        {
            if (baseDoc is AssemblyDocument assyDoc)
            {
                ComponentOccurrence initialObject;
                Document definitionDoc;
                initialObject = CadAssemblyUtil.FindComponentOccurrenceByPath(assyDoc.ComponentDefinition, componentPath, new MatchComponentNameSimple(), true, out definitionDoc);
                if (initialObject != null)
                {
                    if (initialObject.Suppressed)
                    {
                        return null;
                    }
                    var compOcc = initialObject.Definition;
                    if(compOcc is VirtualComponentDefinition)
                    {
                        return null;
                    }
                    return compOcc.Document as Document;
                }
                return null;
            }
            return null;
        }
    }
}

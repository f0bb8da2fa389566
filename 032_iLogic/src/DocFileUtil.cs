/*
 * Closes a document and deletes its file from disk. For an assembly, it also deletes the files of
 * every referenced document, optionally only those in the assembly's own folder. All paths are
 * gathered before Close is called. If Close throws, nothing is deleted.
 */
using System.Collections;

using Inventor;

namespace iLogic;

public static class DocFileUtil
{
    public static void CloseAndDeleteDocFiles(Document doc, bool inSameDirectory)
    {
        ArrayList headList = [];
        headList.Add(doc.FullFileName);

        AssemblyDocument asmDoc = doc as AssemblyDocument;
        if (asmDoc is not null)
        {
            DocumentsEnumerator docs = asmDoc.AllReferencedDocuments;
            foreach (Document refdDoc in docs)
            {
                if (inSameDirectory && System.IO.Path.GetDirectoryName(refdDoc.FullFileName) != System.IO.Path.GetDirectoryName(asmDoc.FullFileName))
                    continue;

                headList.Add(refdDoc.FullFileName);
            }
        }

        // close the document
        try
        {
            doc.Close(true);
        }
        catch (Exception)
        {
            return;
        }

        //now delete them
        int errorCt = 0;
        // Delete failures are counted and the loop goes on, so one locked or missing-permission
        // file doesn't stop the rest from being deleted.
        foreach (string maybeDeleteFile in headList)
        {
            try
            {
                System.IO.File.Delete(maybeDeleteFile);
            }
            catch (Exception)
            {
                errorCt += 1;
            }
        }
    }
}

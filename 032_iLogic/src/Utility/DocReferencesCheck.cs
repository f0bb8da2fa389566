/*
 * Walks a document and the documents it references, depth first, and stops at the first hit. It
 * checks for a missing reference, a reference to a substitute model state, or an unlinked Excel
 * parameter table. The two reference checks can be limited to documents whose full name starts
 * with a given directory, compared case-insensitively. An empty or null prefix accepts every path.
 */
using Inventor;
namespace iLogic.Utility;
using InventorExcelData = Parameters;

internal static class DocReferencesCheck
{
    internal static bool ContainsMissingReference(Document doc, string onlyUnderDirectory)
    {
        // Check for missing references in top document
        foreach (DocumentDescriptor docDesc in doc.ReferencedDocumentDescriptors)
        {
            // Suppressed references are ignored even when they are missing.
            if(docDesc.ReferenceMissing && !docDesc.ReferenceSuppressed)
            {
                if (string.IsNullOrEmpty(onlyUnderDirectory) ||
                    docDesc.FullDocumentName.StartsWith(onlyUnderDirectory, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
        }

        // Check for missing references in subdocuments
        foreach (Document subdoc in doc.ReferencedDocuments)
        {
            if (ContainsMissingReference(subdoc, onlyUnderDirectory))
            {
                return true;
            }
        }

        return false;
    }

    internal static bool ContainsSubstituteReference(Document doc, string onlyUnderDirectory)
    {
        // Check for substitute references in top document
        foreach (DocumentDescriptor docDesc in doc.ReferencedDocumentDescriptors)
        {
            // A descriptor that throws on ReferencedModelState is skipped rather than ending the
            // whole check.
            try
            {
                if (docDesc.ReferencedModelState == ModelStateTypeEnum.kSubstituteModelState)
                {
                    if (string.IsNullOrEmpty(onlyUnderDirectory) ||
                        docDesc.FullDocumentName.StartsWith(onlyUnderDirectory, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            catch { }
        }

        // Check for substitute references in subdocuments
        foreach (Document subdoc in doc.ReferencedDocuments)
        {
            if (ContainsSubstituteReference(subdoc, onlyUnderDirectory))
            {
                return true;
            }
        }

        return false;
    }

    internal static bool ContainsEmbeddedExcel(Document doc)
    {
        InventorExcelData? pmParams = iLogic.CadDocUtil.DocGetParams(doc);

        // A document without a parameters collection returns false at once, without its references
        // being checked.
        if (pmParams is null)
            return false;

        foreach (ParameterTable curParamSet in pmParams.ParameterTables)
        {
            try
            {
                // Any table that is not linked counts as embedded; a table that throws on Linked
                // is skipped.
                if (!curParamSet.Linked)
                {
                    return true;
                }
            }
            catch (Exception) { }
        }


        foreach (Document subdoc in doc.ReferencedDocuments)
        {
            var containsEmbedded = ContainsEmbeddedExcel(subdoc);
            if (containsEmbedded)
                return true;
        }

        return false;
    }
}

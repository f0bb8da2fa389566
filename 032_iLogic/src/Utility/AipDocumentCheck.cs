/*
 * Detects documents that carry add-in data package interests from the three client IDs defined
 * here. ContainsAipReferenceName checks the root document and then every document it references,
 * returning a localized title for the first match. IsAipDocument additionally requires one of a
 * few known interest names. ContainsSubstitute looks for a substitute model state among an
 * assembly's own model states.
 */
using Inventor;
namespace iLogic.Utility;

internal class AipDocumentCheck(Document doc)
{
    private readonly Document m_rootDoc = doc;

    internal const string TubeAndPipeClientId = "{4D39D5F1-0985-4783-AA5A-FC16C288418C}";
    internal const string CableAndHarnessClientId = "{C6107C9D-C53F-4323-8768-F65F857F9F5A}";
    internal const string FrameGeneratorClientId = "{AC211AE0-A7A5-4589-916D-81C529DA6D17}";

    internal string ContainsAipReferenceName()
    {
        // The root is checked before its references, so a match on the root wins over any match on
        // a referenced document.
        var aipDocType = AipDocumentTypeName(m_rootDoc);

        if (!string.IsNullOrEmpty(aipDocType))
            return aipDocType;

        // Returns on the first referenced document that matches, in the order the collection
        // yields them. An empty string means nothing matched.
        foreach (Document doc in m_rootDoc.AllReferencedDocuments)
        {
            aipDocType = AipDocumentTypeName(doc);
            if (!string.IsNullOrEmpty(aipDocType))
                return aipDocType;
        }

        return string.Empty;
    }

    internal bool ContainsSubstitute()
    {
        // Only assemblies are examined; any other document type gives false.
        if (m_rootDoc is AssemblyDocument asmDoc)
        {
            var MSs = asmDoc.ComponentDefinition.ModelStates;
            return ContainsSubstitute(MSs);
        }
        return false;
    }

    internal bool ContainsSubstitute(ModelStates MSs)
    {
        foreach (ModelState MS in MSs)
        {
            if (MS.ModelStateType == ModelStateTypeEnum.kSubstituteModelState)
                return true;
        }
        return false;
    }

    private static string AipDocumentTypeName(Document doc)
    {
        // The first matching interest in the document decides the result. For each interest, the
        // client IDs are compared case-insensitively in the order CableAndHarnessClientId,
        // TubeAndPipeClientId, FrameGeneratorClientId.
        foreach (DocumentInterest interest in doc.DocumentInterests)
        {
            if (interest.InterestType == DocumentInterestTypeEnum.kAddInDataPackageInterest)
            {
                if (string.Equals(interest.ClientId, CableAndHarnessClientId, StringComparison.OrdinalIgnoreCase))
                {
                    return iLogic.My.Resources.Titles.CableAndHarness;
                }

                if (string.Equals(interest.ClientId, TubeAndPipeClientId, StringComparison.OrdinalIgnoreCase))
                {
                    return iLogic.My.Resources.Titles.TubeAndPipe;
                }

                if (string.Equals(interest.ClientId, FrameGeneratorClientId, StringComparison.OrdinalIgnoreCase))
                {
                    return iLogic.My.Resources.Titles.FrameGenerator;
                }
            }
        }

        return string.Empty;
    }

    internal static bool IsAipDocument(Document? doc)
    {
        // This check is stricter than AipDocumentTypeName: both the interest's client ID and its
        // name must match. For example, a TubeAndPipeClientId interest named "Piping Segment"
        // gives true, while the same ID with any other name does not.
        if (doc is null)
            return false;

        foreach (DocumentInterest interest in doc.DocumentInterests)
        {
            if (interest.InterestType == DocumentInterestTypeEnum.kAddInDataPackageInterest)
            {
                string clientId = interest.ClientId;
                string name = interest.Name;

                if (string.Equals(clientId, CableAndHarnessClientId, StringComparison.OrdinalIgnoreCase))
                {
                    if (string.Equals(name, "HarnessAssembly", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(name, "HarnessPart", StringComparison.OrdinalIgnoreCase))
                        return true;
                }

                if (string.Equals(clientId, TubeAndPipeClientId, StringComparison.OrdinalIgnoreCase))
                {
                    if (string.Equals(name, "Piping Runs Environment", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(name, "Piping Run Environment", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(name, "Piping Route Environment", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(name, "Piping Segment", StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }

                if (string.Equals(clientId, FrameGeneratorClientId, StringComparison.OrdinalIgnoreCase))
                {
                    if (string.Equals(name, "FrameDoc", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(name, "SkeletonDoc", StringComparison.OrdinalIgnoreCase))
                        return true;
                }
            }
        }

        return false;
    }
}

namespace Autodesk.iLogic.Core.RuleProcessing
{
    using System;

    /// <summary>The kinds of document file that event rules are kept for.</summary>
    public enum InventorDocumentTypes
    {
        eUnknownDocumentType,
        eAllDocumentTypes,
        ePartDocumentType,
        eAssemblyDocumentType,
        eDrawingDocumentType,
        ePresentationDocumentType,
    }

    public static class InventorDocumentTypesUtil
    {
        /// <summary>The kind of document that a file extension (".ipt", ".iam", ".idw", ".dwg", ".ipn") names.</summary>
        public static InventorDocumentTypes GetDocumentType(string extension)
        {
            switch ((extension ?? string.Empty).ToLowerInvariant())
            {
                case ".ipt": return InventorDocumentTypes.ePartDocumentType;
                case ".iam": return InventorDocumentTypes.eAssemblyDocumentType;
                case ".idw":
                case ".dwg": return InventorDocumentTypes.eDrawingDocumentType;
                case ".ipn": return InventorDocumentTypes.ePresentationDocumentType;
                default: return InventorDocumentTypes.eUnknownDocumentType;
            }
        }
    }

    /// <summary>
    /// Host event codes that event rules are asked about; each has the value of the rules' trigger event
    /// (TriggerEvent) that it runs.
    /// </summary>
    public enum InventorEventCode
    {
        /// <summary>The files of a check-in to the data-management server are known: the before-check-in rules run.</summary>
        FileDataSetFinished = Autodesk.iLogic.Interfaces.TriggerEvent.BeforeVaultCheckIn,
    }
}

namespace Autodesk.iLogic.Core.EventsFireRules.Model
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Autodesk.iLogic.Core;
    using Inventor;

    /// <summary>The folders that an external rule's path is told relative to: the options' rule folders, then the document's folder.</summary>
    public class DocumentAndWorkspacePaths
    {
        public DocumentAndWorkspacePaths(Document doc, InventorServerObject server)
        {
            var folders = new List<string>(iLogicCentral.Instance?.CommonSettings?.ExternalRuleDirs ?? new List<string>());
            if (!string.IsNullOrEmpty(doc?.FullFileName))
                folders.Add(Path.GetDirectoryName(doc.FullFileName));
            Folders = folders.Where(f => !string.IsNullOrEmpty(f)).ToList();
        }

        public IList<string> Folders { get; }
    }
}

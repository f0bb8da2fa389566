// The open documents that the host reported to the document tabs, for the tabs, the application menu and the thumbnails.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Inventor.InvAIRLookContent.Doc
{
    public class DocWindowsManager
    {
        public static DocWindowsManager Instance { get; } = new DocWindowsManager();

        /// <summary>The documents as the tab bar was told of them.</summary>
        public DocWindowList DocTabInterface { get; } = new DocWindowList();

        /// <summary>Who supplies the open windows: the same list.</summary>
        public DocWindowList InvOpenWindowsSupplierInterface => DocTabInterface;
    }
}

// Stand-in for the CAD host's API: a document's internal name (its id while it is open) and a new document made from a
// template (the template's content, with no file name yet).
namespace Inventor
{
    using System;

    public partial class DocumentObject
    {
        public string InternalName { get; } = Guid.NewGuid().ToString("B");

        internal static DocumentObject FromTemplate(DocumentsObject documents, string templateFileName, string untitledName)
        {
            var document = Load(documents, templateFileName);
            document.FullFileName = "";
            document.m_untitledName = untitledName;
            return document;
        }
    }
}

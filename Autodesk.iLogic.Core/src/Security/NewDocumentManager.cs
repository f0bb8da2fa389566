namespace Autodesk.iLogic.Core.Security
{
    using System.Collections.Generic;
    using System.IO;
    using Inventor;
    using File = System.IO.File;

    /// <summary>
    /// Which template each new document came from (the host names it in the new-document event's context as
    /// "TemplateFileName"), so that a rule of an unsaved document can be accepted for its template.
    /// </summary>
    public static class NewDocumentManager
    {
        private static readonly Dictionary<string, TemplateFileInfo> s_templates = new Dictionary<string, TemplateFileInfo>();

        public static bool TryGetTemplateFileInfo(string internalName, out TemplateFileInfo info) =>
            s_templates.TryGetValue(internalName ?? string.Empty, out info);

        /// <summary>Notes the template of a new document (the core's new-document handler).</summary>
        internal static void DocumentCreated(Document doc, NameValueMap context)
        {
            string template = null;
            for (int i = 1; context != null && i <= context.Count; i++)
                if (context.get_Name(i) == "TemplateFileName")
                    template = System.Convert.ToString(context.get_Value("TemplateFileName"));
            if (!string.IsNullOrEmpty(template) && File.Exists(template))
                s_templates[doc.InternalName] = new TemplateFileInfo(Path.GetFullPath(template), AcceptedRules.FileContentId(template));
        }

        /// <summary>A saved or closed document no longer stands for its template.</summary>
        internal static void Forget(Document doc) => s_templates.Remove(doc.InternalName);
    }
}

/*
 * Carries a rule rename in a document: the name the rule had and the name it has now, both kept
 * read-only as given.
 */
namespace Autodesk.iLogic.Core
{
    using System;
    using Inventor;

    public class RuleRenamedEventArgs : EventArgs
    {
        public RuleRenamedEventArgs(Document document, string oldName, string newName)
        {
            Document = document;
            OldName = oldName;
            NewName = newName;
        }

        public Document Document { get; }
        public string OldName { get; }
        public string NewName { get; }
    }
}

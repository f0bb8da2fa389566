using Autodesk.iLogic.Codeblocks.Client;
using Inventor;
using iLogic.RuleStorage;
using System;
using System.Collections.Generic;

namespace Autodesk.iLogic.Codeblocks.RuleEditor
{
    /// <summary>
    /// This class maps to which rule is active in each document.
    /// 
    /// When the RuleEditor first opens, there is no rule active, as we generally only
    /// select a rule when somebody actually wants to edit a rule or run the rule.
    /// </summary>
    internal class ActiveRuleTracker
    {
        /// <summary>
        /// Created lazily and without locking.
        /// </summary>
        private static ActiveRuleTracker _instance;
        internal static ActiveRuleTracker Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ActiveRuleTracker();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Maps a document key to a rule name. The keys use the default ordinal, case-sensitive
        /// comparison, while UpdateOnSaveAs compares paths ignoring case.
        /// </summary>
        private Dictionary<string, string> _activeRuleInDoc = new Dictionary<string, string>();

        internal void SetActiveRuleName(Document doc, string ruleName)
        {
            if (doc == null) return;

            string key = GetDocumentKey(doc);
            // Overwrites any earlier rule for the document. A null ruleName reads back as null,
            // the same as having no entry.
            _activeRuleInDoc[key] = ruleName;
        }

        /// <summary>
        /// Set the active rule name for a given file path (used during SaveAs detection)
        /// </summary>
        private void SetActiveRuleName(string fullFilename, string ruleName)
        {
            if (string.IsNullOrEmpty(fullFilename)) return;

            _activeRuleInDoc[fullFilename] = ruleName;
        }

        internal void ClearActiveRuleName(Document doc)
        {
            if (doc == null) return;

            string key = GetDocumentKey(doc);
            _activeRuleInDoc.Remove(key);
        }

        /// <summary>
        /// doc must not be null, because GetDocumentKey dereferences it.
        /// </summary>
        internal string GetActiveRuleName(Document doc)
        {
            string key = GetDocumentKey(doc);

            if (_activeRuleInDoc.TryGetValue(key, out var ruleName))
            {
                return ruleName;
            }

            return null;
        }

        /// <summary>
        /// Called when SaveAs occurs to update the document key in the tracking dictionary
        /// </summary>
        internal void UpdateOnSaveAs(Document doc, NameValueMap context, string ruleName)
        {
            // When SaveCopyAs happens, the context contains a new filename

            string newFileName = null;
            // NameValueMap indices start at 1, so i runs from 1 to Count inclusive.
            for( int i = 1; i <= context.Count; ++i )
            {
                if( context.Name[i] == "SaveCopyAsFileName" )
                {
                    newFileName = context[i] as string;
                    break;
                }
            }

            // The original document keeps its entry, and the copy's path gets ruleName as well.
            // Nothing happens when the copy path equals the current path ignoring case.
            if( newFileName != null && !string.Equals( newFileName , doc.FullFileName , StringComparison.OrdinalIgnoreCase ) )
            {
                // Update the active rule name for this document to be the new filename
                SetActiveRuleName( newFileName , ruleName );
            }
        }

        /// <summary>
        /// A saved document uses its full path. An unsaved one, whose FullFileName is empty, uses
        /// its display name, so the key changes after the first save.
        /// </summary>
        private string GetDocumentKey( Document doc )
        {
            string path = doc.FullFileName;
            if (!string.IsNullOrEmpty(path))
            {
                return path;
            }
            return doc.DisplayName;
        }
    }
}

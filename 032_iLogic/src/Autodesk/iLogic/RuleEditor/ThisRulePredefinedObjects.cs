/*
 * Lazily builds a case-insensitive set of the member names declared Public in the ThisRule partial
 * class source text. IsiLogicMemberName uses it to decide which ThisRule members count as iLogic
 * names. The set is built on first read and never rebuilt, so later changes to the source text are
 * not picked up.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.iLogic.RuleEditor
{
    static class ThisRulePredefinedObjects
    {
        static HashSet<string> _objectNames;
        internal static HashSet<string> ObjectNames
        {
            get
            {
                if (_objectNames == null)
                {
                    _objectNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    string vbSrc = ConstantVbFiles.ThisRulePartialText;
                    string[] delimiters = new string[] { " ", "\t" };
                    // Splitting on Environment.NewLine assumes the source text uses the platform
                    // line ending. Blank lines are dropped.
                    string[] lines = vbSrc.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string line in lines)
                    {
                        // Splitting on spaces and tabs with empty entries removed means
                        // indentation does not matter, so words[0] is the first real word.
                        string[] words = line.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                        // Only lines whose first word is "Public", ignoring case, are read. For
                        // "Public ThisDoc As X" the name is "ThisDoc".
                        if (words.Length >= 2 && string.Equals(words[0], "Public", StringComparison.OrdinalIgnoreCase))
                        {
                            string name = words[1];
                            // Skip the member kind keyword to get the member name.
                            if (string.Equals(name, "Sub", StringComparison.OrdinalIgnoreCase) ||
                                string.Equals(name, "Property", StringComparison.OrdinalIgnoreCase))
                            {
                                // For "Public Property Foo As X" the name becomes "Foo". A bare
                                // "Public Sub" with no further word leaves "Sub" as the name.
                                if (words.Length > 2)
                                {
                                    name = words[2];
                                }
                            }
                            // HashSet.Add ignores duplicates, so overloads or names that differ
                            // only in case are stored once.
                            _objectNames.Add(name);
                        }
                    }
                }
                return _objectNames;
            }
        }
    }
}

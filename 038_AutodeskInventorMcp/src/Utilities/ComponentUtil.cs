using System;
using System.Collections;
using Inventor;
using Autodesk.Inventor.McpFramework;
using Microsoft.Extensions.Logging;

namespace Autodesk.Inventor.Mcp.Utilities
{
    /// <summary>
    /// Utilities for finding and working with Inventor component occurrences.
    /// </summary>
    public static class ComponentUtil
    {
        /// <summary>
        /// Depth-first search. Occurrences at a level are checked before their sub-occurrences, so
        /// the first match found is returned.
        /// </summary>
        private static ILogger Logger => LoggerService.Get(nameof(ComponentUtil));

        /// <summary>
        /// Recursively searches for an occurrence by its original path within a collection of occurrences and their subassemblies.
        /// </summary>
        /// <param name="occurrences">The collection of occurrences to search.</param>
        /// <param name="occurrencePath">The original path of the occurrence to find.</param>
        /// <returns>The found ComponentOccurrence or null if not found.</returns>
        public static ComponentOccurrence FindOccurrenceByPath(IEnumerable occurrences, string occurrencePath)
        {
            try
            {
                foreach (ComponentOccurrence occurrence in occurrences)
                {
                    string currentPath = ObjectInfoUtil.CreateOccurrencePathIdentifier(occurrence);
                    if (currentPath != null && currentPath.Equals(occurrencePath, StringComparison.OrdinalIgnoreCase))
                    {
                        return occurrence;
                    }
                    // A failure inside one subtree is swallowed so that the search goes on with
                    // the remaining siblings.
                    try
                    {
                        ComponentOccurrence subOccurrence = FindOccurrenceByPath(occurrence.SubOccurrences, occurrencePath);
                        if (subOccurrence != null)
                        {
                            return subOccurrence;
                        }
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                // Any failure while enumerating this level is logged and returns null, just as
                // when nothing is found.
                Logger.LogError(ex, "Exception while finding occurrence by path: " + occurrencePath);
            }
            return null;
        }
    }
}

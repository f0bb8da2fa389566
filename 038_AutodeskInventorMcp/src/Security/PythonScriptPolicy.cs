/*
 * Derives the set of forbidden Inventor member names from an embedded filter tree loaded once, on
 * first access. LoadReferenceFilterTree deserializes the resource. LoadForbiddenInventorMembers
 * then picks the filter whose AssemblyName is Autodesk.Inventor.Interop, and
 * CollectForbiddenLeaves walks that subtree, collecting the names of leaves marked not allowed.
 * Accessor names are reduced to bare member names so PythonScriptChecker can match them in source
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Autodesk.Inventor.Mcp.Security;

/// <summary>
/// Loads the embedded Resources/ReferenceFilterTree.json and exposes the set
/// of Inventor members that a script may not reference: the disallowed leaf
/// nodes under the filter for the Inventor interop assembly.
/// </summary>
internal static class PythonScriptPolicy
{
    private static readonly Lazy<HashSet<string>> s_forbiddenInventorMembers =
        new(LoadForbiddenInventorMembers);

    internal static IReadOnlyCollection<string> ForbiddenInventorMembers =>
        s_forbiddenInventorMembers.Value;

    private static HashSet<string> LoadForbiddenInventorMembers()
    {
        var tree = LoadReferenceFilterTree();
        // A file that yields no tree or no assembly filters gives an empty set rather than an
        // error.
        if (tree?.AssemblyFilters == null)
            return new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        // Only the first filter with this assembly name, compared case-insensitively, is used.
        var inventorFilter = tree.AssemblyFilters
            .FirstOrDefault(f => string.Equals(f.AssemblyName, "Autodesk.Inventor.Interop", StringComparison.OrdinalIgnoreCase));
        if (inventorFilter?.Children == null)
            return new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        var forbidden = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var child in inventorFilter.Children)
            CollectForbiddenLeaves(child, forbidden);

        return forbidden;
    }

    private static void CollectForbiddenLeaves(ReferenceFilterNode node, HashSet<string> forbidden)
    {
        // Only leaves decide. An inner node's own Allowed flag is ignored and its children are
        // always walked, so an allowed node with a disallowed leaf child still forbids that leaf.
        if (node.Children == null || node.Children.Count == 0)
        {
            // Allowed is a bool that defaults to false, so a leaf with no Allowed key in the JSON
            // counts as forbidden.
            if (!node.Allowed)
            {
                var name = NormalizeMemberName(node.Name);
                if (!string.IsNullOrEmpty(name))
                    forbidden.Add(name);
            }
            return;
        }

        foreach (var child in node.Children)
            CollectForbiddenLeaves(child, forbidden);
    }

    /// <summary>
    /// Properties are listed as "get_X"/"set_X"; the script's source uses the
    /// bare member name, so normalize the get_/set_ prefix away here.
    /// </summary>
    private static string NormalizeMemberName(string name)
    {
        // "get_VBE" and "set_VBE" both become "VBE", which the set keeps once. The check is
        // ordinal, so "Get_X" stays as it is.
        if (name.StartsWith("get_", StringComparison.Ordinal))
            return name.Substring("get_".Length);
        if (name.StartsWith("set_", StringComparison.Ordinal))
            return name.Substring("set_".Length);
        return name;
    }

    private static ReferenceFilterTree? LoadReferenceFilterTree()
    {
        using var stream = Assembly.GetExecutingAssembly()
            .GetManifestResourceStream(
                "Autodesk.Inventor.Mcp.Resources.ReferenceFilterTree.json");
        if (stream == null)
            throw new InvalidOperationException(
                "Embedded resource not found: Autodesk.Inventor.Mcp.Resources.ReferenceFilterTree.json");

        var serializer = new DataContractJsonSerializer(typeof(ReferenceFilterTree));
        // A document that does not read as a ReferenceFilterTree yields null here, and the caller
        // turns that into an empty set; only a missing resource throws.
        return serializer.ReadObject(stream) as ReferenceFilterTree;
    }

    [DataContract]
    private sealed class ReferenceFilterTree
    {
        [DataMember]
        internal List<AssemblyFilterNode>? AssemblyFilters { get; set; }
    }

    [DataContract]
    private sealed class AssemblyFilterNode : ReferenceFilterNode
    {
        [DataMember]
        internal string? AssemblyName { get; set; }
    }

    [DataContract]
    private class ReferenceFilterNode
    {
        [DataMember]
        internal string? Name { get; set; }

        [DataMember]
        internal bool Allowed { get; set; }

        /// <summary>
        /// EmitDefaultValue only affects writing. When reading, a missing Children stays null and
        /// the node is treated as a leaf.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        internal List<ReferenceFilterNode>? Children { get; set; }
    }
}

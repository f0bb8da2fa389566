/*
 * Collects the names from the AddVbRule, AddVbFile and AddReference statements in a parsed rule
 * header into three case-insensitive sets. The constructor reads the header's parse data only when
 * it is .NET parse data with no errors; otherwise all three sets stay empty. It checks each
 * top-level AST child and passes every node whose Value matches "iLogicAddReferenceStatement" to
 * ProcessiLogicAddReferenceStatement. That method removes the quotes around the path and adds the
 * path to a set chosen by the statement keyword.
 */
using ActiproSoftware.Text;
using ActiproSoftware.Text.Languages.DotNet;
using ActiproSoftware.Text.Parsing;
using ActiproSoftware.Text.Parsing.Implementation;
using Autodesk.iLogic.Common.Utility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.iLogic.RuleEditor;

internal class RuleExternals
{
    /// <summary>
    /// Case-insensitive sets, so "Rule1" and "RULE1" stored twice count as one entry.
    /// </summary>
    private HashSet<string> _rulesInDocument = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    private HashSet<string> _externalRules = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    private HashSet<string> _references = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    internal RuleExternals(IEditorDocument headerDocument)
    {
        // When ParseData is null or comes from a non-.NET parser, the pattern fails and every set
        // stays empty.
        if (headerDocument.ParseData is not IDotNetParseData parseData)
        {
            return;
        }

        // A single parse error leaves all three sets empty rather than reading a partial tree.
        if (parseData.Errors.Any())
        {
            return;
        }

        IAstNode ast = parseData.Ast;
        if (ast.HasChildren)
        {
            // Only direct children of the root are examined; nested nodes are never searched.
            foreach (IAstNode child in ast.Children)
            {
                if (TokenEquals(child, "iLogicAddReferenceStatement"))
                {
                    ProcessiLogicAddReferenceStatement(child);
                }
            }
        }
    }

    internal ISet<string> RulesInDocument => _rulesInDocument;

    internal ISet<string> ExternalRules => _externalRules;

    internal ISet<string> References => _references;

    /// <summary>
    /// Expects exactly two children: a type node whose single child holds the keyword, then the
    /// path token. Any other shape is skipped.
    /// </summary>
    private void ProcessiLogicAddReferenceStatement(IAstNode statement)
    {
        // check for an unexpected parse structure.
        if (statement.HasChildren && statement.Children.Count == 2)
        {
            string addType = null;

            IAstNode typeChild = statement.Children[0];
            if (typeChild.HasChildren && typeChild.Children.Count == 1)
            {
                addType = typeChild.Children[0].Value;
            }

            string path = statement.Children[1].Value;

            // The length check keeps Substring in range: the token "\"Lib.dll\"" becomes Lib.dll,
            // while a lone quote character is left as it is.
            if (path.Length >= 2)
            {
                char first = path[0];
                char last = path[^1];
                if (VbParseStateUtils.IsDoubleQuote(first) && VbParseStateUtils.IsDoubleQuote(last))
                {
                    path = path.Substring(1, path.Length - 2);
                }
            }

            // A pair of quotes with nothing between them becomes "" here and is dropped. If the
            // type node's shape is unexpected, addType is null, no branch matches and the path is
            // ignored.
            if (!string.IsNullOrWhiteSpace(path))
            {
                if (string.Equals(addType, "AddVbRule", StringComparison.OrdinalIgnoreCase))
                {
                    // AddVbRule names are stored without the character check applied to the other
                    // two kinds.
                    _rulesInDocument.Add(path);
                }
                else if (string.Equals(addType, "AddVbFile", StringComparison.OrdinalIgnoreCase))
                {
                    if (IsValidExternalReference(path))
                    {
                        _externalRules.Add(path);
                    }
                }
                else if (string.Equals(addType, "AddReference", StringComparison.OrdinalIgnoreCase))
                {
                    if (IsValidExternalReference(path))
                    {
                        _references.Add(path);
                    }
                }
            }
        }
    }

    private static bool TokenEquals(IAstNode node, string b)
    {
        return string.Equals(node.Value, b, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Returns false only when constructing a FileInfo for the name throws, for example on an empty
    /// name. The FileInfo object itself is never used.
    /// </summary>
    private static bool IsValidExternalReference(string name)
    {
        try
        {
            // cheap way to check for illegal characters
            var fileInfo = new FileInfo(name);
        }
        catch
        {
            return false;
        }

        return true;
    }
}

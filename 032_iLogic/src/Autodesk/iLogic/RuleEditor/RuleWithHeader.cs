/*
 * Splits VB rule text into a header and the main body, and works out whether the body lacks a
 * class or a Sub named Main. Header lines are those starting with Option, Imports, AddReference
 * and similar words. GetHeader reads the text line by line, and GetFirstWords gives up to two
 * leading words of each line, skipping leading access keywords. Blank lines and comment lines are
 * passed over, and header keyword lines move the split point. All other lines go to
 * ClassAndSubState, which tracks namespace and class nesting with stacks to find the class that
 * holds Sub Main. The scan ends early once no statement is still needed.
 */
#nullable enable

using ActiproSoftware.Text.Parsing;
using Autodesk.iLogic.Core.VbParse;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;

namespace Autodesk.iLogic.RuleEditor;

internal class RuleWithHeader
{
    internal string FullText { get; }
    /// <summary>
    /// HeaderText stays null when no header keyword line is found or when checkForHeader is false.
    /// </summary>
    internal string HeaderText { get; private set; } = null!;  // set in GetHeader
    internal string MainText { get; private set; } = null!;  // set in GetHeader

    internal bool NeedsClassStatement { get; private set; }
    internal bool NeedsSubStatement { get; private set; }
    /// <summary>
    /// True when either a class or a Sub Main declaration is still missing.
    /// </summary>
    internal bool NeedsAutoHeader => NeedsClassStatement || NeedsSubStatement;

    internal RuleWithHeader(string text, bool checkForHeader)
    {
        FullText = text;

        if (checkForHeader)
        {
            GetHeader();
        }
        else
        {
            // When checkForHeader is false the whole text is treated as the body and nothing is
            // reported as missing.
            NeedsClassStatement = false;
            NeedsSubStatement = false;
            MainText = FullText;
        }
    }

    internal void GetHeader()
    {
        int lineIndex = 0;
        int firstLineAfterHeader = 0;
        var classAndSub = new ClassAndSubState();
        bool foundHeader = false;
        using var sr = new StringReader(FullText);
        string? line;
        // StringReader splits on \r\n, \n or \r, so line indexes count lines the same way
        // regardless of line ending.
        while ((line = sr.ReadLine()) != null)
        {
            IList<string> firstWords = GetFirstWords(line);
            string? firstWord = firstWords?.Count > 0 ? firstWords[0] : null;
            if (!string.IsNullOrEmpty(firstWord) && !IsComment(firstWord))
            {
                if (IsHeaderKeyword(firstWord))
                {
                    foundHeader = true;
                    // The value recorded here is the index of the last header line seen, not the
                    // first body line. The +1 below turns it into the start of the body.
                    firstLineAfterHeader = lineIndex;
                }
                else
                {
                    classAndSub.AddStatement(firstWords);
                    // Stops once a Sub Main inside a class has been seen. Header lines after that
                    // point are not looked at, but earlier header lines found after code still
                    // move the split point.
                    if (!classAndSub.NeedsSomeStatement)
                    {
                        break;
                    }
                }
            }

            lineIndex++;
        }

        NeedsClassStatement = classAndSub.NeedsClassStatement;
        NeedsSubStatement = classAndSub.NeedsSubStatement;

        if (foundHeader)
        {
            // For "Imports X\nSub Main\n", firstLineAfterHeader is 0. GetCharIndexOfLine(text, 1)
            // returns 10, one past the '\n' at index 9, so HeaderText is "Imports X\n".
            int charIndex = GetCharIndexOfLine(FullText, firstLineAfterHeader + 1);
            HeaderText = FullText.Substring(0, charIndex);
            MainText = FullText.Substring(charIndex);
        }
        else
        {
            MainText = FullText;
        }
    }

    /// <summary>
    /// Splits on spaces and tabs only, so "Main()" stays one word. Words listed in
    /// VbKeywords.AccessKeywords are skipped until the first word not in that list; after that,
    /// every word is kept. A blank line gives an empty list.
    /// </summary>
    internal static IList<string> GetFirstWords(string line, int countWanted = 2)
    {
        char[] separators = new[] { ' ', '\t' };
        string[] lineWords = line.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        var result = new List<string>(countWanted);
        bool stillSkipping = true;
        foreach (string word in lineWords)
        {
            if (!VbKeywords.AccessKeywords.Contains(word))
            {
                stillSkipping = false;
            }
            if (!stillSkipping)
            {
                result.Add(word);
                if (result.Count == countWanted)
                {
                    break;
                }
            }
        }
        return result;
    }

    internal static bool IsComment(string text)
    {
        // Only a first word of exactly "'" or "rem" counts as a comment.
        return text == "'" || string.Equals(text, "rem", StringComparison.OrdinalIgnoreCase);
    }

    internal static bool IsHeaderKeyword(string text)
    {
        // A keyword that is also an Inventor parameter name is not treated as header, since the
        // line may be an assignment to that parameter.
        return headerKeywords.Contains(text) && !ParameterNameList.IsInventorParameterName(text);
    }

    /// <summary>
    /// Returns the index just after the lineIndex-th '\n'. If the text has fewer newlines, it
    /// returns the text length, which makes MainText empty.
    /// </summary>
    private static int GetCharIndexOfLine(string text, int lineIndex)
    {
        int currentLine = 0;
        int charIndex = 0;
        foreach (char c in text)
        {
            if (c == '\n')
            {
                currentLine++;
                if (currentLine == lineIndex)
                {
                    return charIndex + 1;
                }
            }
            charIndex++;
        }

        return charIndex;
    }

    private static readonly HashSet<string> headerKeywords = new(StringComparer.OrdinalIgnoreCase)
    {
        "Option", "Imports", "iLogicOption", "AddReference", "AddVbFile", "AddVbRule", "AddResources",
    };
}

/// <summary>
/// Receives the first two words of each non-header statement in order and reports which of the two
/// required declarations has not been seen yet.
/// </summary>
internal class ClassAndSubState
{
    /// <summary>
    /// MainClass is set only when a Sub Main appears inside a class. Until then a class statement
    /// is still needed.
    /// </summary>
    internal bool NeedsClassStatement => MainClass == null;
    internal bool NeedsSubStatement { get; private set; }
    internal bool NeedsSomeStatement => NeedsClassStatement || NeedsSubStatement;
    internal global::iLogic.PotentialMainClass? MainClass { get; private set; }

    private readonly Stack<global::iLogic.PotentialMainClass> _potentialMainClassStack = new Stack<global::iLogic.PotentialMainClass>();
    private readonly Stack<string> _namespaceStack = new Stack<string>();
    private bool _inModule;

    internal ClassAndSubState()
    {
        NeedsSubStatement = true;
    }

    internal void AddStatement(IList<string>? words)
    {
        string? first = words?.Count > 0 ? words[0] : null;
        string? second = words?.Count > 1 ? words[1] : null;

        // Lines with fewer than two words, or whose second word does not start with a letter or
        // underscore, change no state.
        if (string.IsNullOrEmpty(first) || string.IsNullOrEmpty(second) || (!char.IsLetter(second[0]) && second[0] != '_'))
        {
            return;
        }

        if (IsNamespaceKeyword(first))
        {
            _namespaceStack.Push(second);
        }

        if (IsClassKeyword(first))
        {
            // The name is built from the current namespace stack and the enclosing class stack, so
            // nested classes get qualified names.
            global::iLogic.FullVbClassName fullClassName = new global::iLogic.FullVbClassName(_namespaceStack, _potentialMainClassStack, second);
            _potentialMainClassStack.Push(new global::iLogic.PotentialMainClass(fullClassName, 0, 0));
        }

        // A Sub Main outside any class clears NeedsSubStatement but leaves MainClass null, so a
        // class statement is still reported as needed.
        if (IsSubKeyword(first) && !_inModule && string.Equals(second, "Main", StringComparison.OrdinalIgnoreCase))
        {
            if (_potentialMainClassStack.Count > 0)
            {
                // Peek takes the innermost open class.
                MainClass = _potentialMainClassStack.Peek();
            }
            NeedsSubStatement = false;
        }

        if (IsModuleKeyword(first))
        {
            _inModule = true;
        }

        // This comparison is case-sensitive, unlike the keyword checks. An End Namespace or End
        // Class with nothing open on its stack changes nothing.
        if (string.Equals(first, "End"))
        {
            if (IsNamespaceKeyword(second))
            {
                if (_namespaceStack.Count > 0)
                {
                    _namespaceStack.Pop();
                    return;
                }
            }
            else if (IsClassKeyword(second))
            {
                if (_potentialMainClassStack.Count > 0)
                {
                    _potentialMainClassStack.Pop();
                    return;
                }
            }
            else if (IsModuleKeyword(second))
            {
                // Sub Main inside a module is ignored until the module ends here.
                _inModule = false;
            }
        }
    }

    private static bool IsNamespaceKeyword(string word)
    {
        return string.Equals(word, "Namespace", StringComparison.OrdinalIgnoreCase);
    }

    private static bool IsClassKeyword(string word)
    {
        return string.Equals(word, "Class", StringComparison.OrdinalIgnoreCase);
    }

    private static bool IsModuleKeyword(string word)
    {
        return string.Equals(word, "Module", StringComparison.OrdinalIgnoreCase);
    }

    private static bool IsSubKeyword(string word)
    {
        return string.Equals(word, "Sub", StringComparison.OrdinalIgnoreCase);
    }
}

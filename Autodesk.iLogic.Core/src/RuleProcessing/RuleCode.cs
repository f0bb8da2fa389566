/*
 * Turns a rule's text into VB source for the rule class, and keeps what is needed to map compiler
 * lines back to the user's text. The constructor splits off the header and records each
 * directive's value. It then scans the body for the document's parameter names, and Members writes
 * the glue code from those parameters and from RuleObjectsList.HostObjects. HeaderLines and
 * GlueLines let UserLine shift line numbers back, and Hash fingerprints the final Text.
 */
namespace iLogic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using Inventor;

    /// <summary>
    /// A rule's text made into the class that the rule compiler builds: its header lines (AddReference, AddVbFile,
    /// AddVbRule, AddResources made comments; Imports and Option kept) stay on top; then the class with the host,
    /// a field for each parameter that the rule names (read before Main, written back after it) and the rule's
    /// objects (Parameter, ThisDoc, iLogicVb, RuleArguments, SharedVariable, ThisApplication, iLogicForm); then the body, as
    /// Main (or as the class's members when it has its own Sub Main, or as whole code when it is straight VB).
    /// </summary>
    internal class RuleCode
    {
        /// <summary>
        /// Group 1 is the keyword in any case and group 2 the text inside the quotes; a directive
        /// with no quoted value does not match, so it ends the header.
        /// </summary>
        private static readonly Regex Directive = new Regex(@"^\s*(AddReference|AddVbFile|AddVbRule|AddResources)\s+""([^""]*)""", RegexOptions.IgnoreCase);
        private static readonly Regex KeptHeader = new Regex(@"^\s*(Imports|Option)\b", RegexOptions.IgnoreCase);
        /// <summary>
        /// Multiline, so any body line that opens with Sub Main( after an optional Public or
        /// Private counts as the rule's own Main.
        /// </summary>
        private static readonly Regex SubMain = new Regex(@"^\s*(Public\s+|Private\s+)?Sub\s+Main\s*\(", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        private static readonly Regex Identifier = new Regex(@"[A-Za-z_][A-Za-z0-9_]*");

        internal List<string> DllNames { get; } = new List<string>();
        internal List<string> VbFiles { get; } = new List<string>();
        internal List<string> VbRules { get; } = new List<string>();
        internal List<string> ResourceFiles { get; } = new List<string>();
        internal List<Parameter> Parameters { get; } = new List<Parameter>();
        internal string Text { get; private set; }
        internal int HeaderLines { get; private set; }
        internal int GlueLines { get; private set; }

        internal RuleCode(string ruleText, RuleOptions options, Document doc)
        {
            string[] lines = (ruleText ?? string.Empty).Replace("\r\n", "\n").Split('\n');
            var header = new StringBuilder();
            int i = 0;
            for (; i < lines.Length; i++)
            {
                string line = lines[i];
                var match = Directive.Match(line);
                if (match.Success)
                {
                    string keyword = match.Groups[1].Value.ToLowerInvariant();
                    string value = match.Groups[2].Value;
                    (keyword == "addreference" ? DllNames : keyword == "addvbfile" ? VbFiles : keyword == "addvbrule" ? VbRules : ResourceFiles).Add(value);
                    // The first non-blank character becomes an apostrophe, which comments the
                    // directive out without moving any line; for example AddVbFile "a.vb" becomes
                    // 'ddVbFile "a.vb".
                    int first = line.Length - line.TrimStart().Length;
                    line = line.Substring(0, first) + "'" + line.Substring(first + 1);
                }
                else if (!(line.Trim().Length == 0 || line.TrimStart().StartsWith("'", StringComparison.Ordinal) || KeptHeader.IsMatch(line)))
                {
                    // The first line that is not blank, a comment, Imports, Option or a directive
                    // ends the header; any directive after it stays in the body as written.
                    break;
                }
                header.Append(line).Append('\n');
            }
            HeaderLines = i;
            string body = string.Join("\n", lines.Skip(i));
            FindParameters(body, doc);

            var glue = new StringBuilder();
            bool straight = options != null && options.IsStraightVb;
            bool ownMain = !straight && SubMain.IsMatch(body);
            // Me.Main() makes the generated IRuleInterface_Main forward to the rule's Main; null
            // leaves that member out, because the glue's own Sub Main then implements
            // IRuleInterface.Main.
            string members = Members(straight ? "Me.Main()" : ownMain ? "Me.Main()" : null);
            if (straight)
            {
                // Header and body stay next to each other, and the members go into a Partial class
                // after them, so GlueLines stays 0 and compiled lines equal user lines.
                Text = header + body + "\nPartial Public Class ThisRule\n" + members + "End Class\n";
                return;
            }
            glue.Append("Public Class ThisRule\n").Append(members);
            if (!ownMain)
                glue.Append("  Public Sub Main() Implements IRuleInterface.Main\n");
            GlueLines = glue.ToString().Count(c => c == '\n');
            Text = header.ToString() + glue + body + "\n" + (ownMain ? string.Empty : "  End Sub\n") + "End Class\n";
        }

        /// <summary>The line of the user's text for a line of the compiled text.</summary>
        internal int UserLine(int compiledLine) => compiledLine <= HeaderLines ? compiledLine : compiledLine - GlueLines;

        private void FindParameters(string body, Document doc)
        {
            if (doc?.Parameters == null)
                return;
            var byName = Autodesk.iLogic.Core.iLogicCentral.Instance?.RuleParamsCache.Get(doc) ?? new Dictionary<string, Parameter>();
            foreach (string line in body.Split('\n'))
            {
                string code = CodeOnly(line);
                foreach (Match m in Identifier.Matches(code))
                {
                    // A name right after a dot is a member access, such as Value in x.Value, not a
                    // parameter.
                    bool member = m.Index > 0 && code[m.Index - 1] == '.';
                    // Each parameter is added once, in order of first use; that order sets its
                    // field and its read and write lines.
                    if (!member && byName.TryGetValue(m.Value, out var p) && !Parameters.Contains(p))
                        Parameters.Add(p);
                }
            }
        }

        /// <summary>The line without its string literals and its comment.</summary>
        private static string CodeOnly(string line)
        {
            var sb = new StringBuilder();
            bool inString = false;
            foreach (char c in line)
            {
                // Each quote flips the state, so a doubled "" inside a string flips twice and
                // stays inside; an apostrophe outside a string starts the comment.
                if (c == '"')
                    inString = !inString;
                else if (!inString && c == '\'')
                    break;
                // Quotes and string contents become spaces, so names inside strings are not
                // matched and columns are kept.
                sb.Append(inString || c == '"' ? ' ' : c);
            }
            return sb.ToString();
        }

        private string Members(string mainCall)
        {
            var sb = new StringBuilder();
            sb.Append("  Implements IRuleInterface\n");
            sb.Append("  Private m_iLogicHost As IRulesHost\n");
            foreach (var p in Parameters)
                sb.Append("  Private ").Append(p.Name).Append(" As ").Append(VbType(p)).Append('\n');
            sb.Append("  Public Sub SetHost(host As IRulesHost) Implements IRuleInterface.SetHost\n");
            sb.Append("    m_iLogicHost = host\n");
            sb.Append("  End Sub\n");
            sb.Append("  Public Sub RuleParametersInit() Implements IRuleInterface.RuleParametersInit\n");
            // RuleParametersInit fills each field from the host and RuleParametersOutput writes
            // each one back; both calls go through CObj, so GetParameterForRule and
            // SetParameterFromRule are looked up by name at run time.
            foreach (var p in Parameters)
                sb.Append("    ").Append(p.Name).Append(" = CObj(m_iLogicHost).GetParameterForRule(\"").Append(p.Name).Append("\")\n");
            sb.Append("  End Sub\n");
            sb.Append("  Public Sub RuleParametersOutput() Implements IRuleInterface.RuleParametersOutput\n");
            foreach (var p in Parameters)
                sb.Append("    CObj(m_iLogicHost).SetParameterFromRule(\"").Append(p.Name).Append("\", ").Append(p.Name).Append(")\n");
            sb.Append("  End Sub\n");
            if (mainCall != null)
                sb.Append("  Private Sub IRuleInterface_Main() Implements IRuleInterface.Main\n    ").Append(mainCall).Append("\n  End Sub\n");
            sb.Append("  Private Property Parameter(name As String) As Object\n");
            sb.Append("    Get\n      Return CObj(m_iLogicHost).GetParameterForRule(name)\n    End Get\n");
            sb.Append("    Set(value As Object)\n      CObj(m_iLogicHost).SetParameterFromRule(name, value)\n    End Set\n");
            sb.Append("  End Property\n");
            // Each name becomes a read-only property that returns the host member of the same
            // name, so the host needs a member for every entry in HostObjects.
            foreach (string name in RuleObjectsList.HostObjects)
                sb.Append("  Private ReadOnly Property ").Append(name).Append(" As Object\n    Get\n      Return CObj(m_iLogicHost).")
                  .Append(name).Append("\n    End Get\n  End Property\n");
            return sb.ToString();
        }

        private static string VbType(Parameter p) => p.Value is string ? "String" : p.Value is bool ? "Boolean" : "Double";

        /// <summary>
        /// Text includes the parameter fields and their types, so a new parameter or a changed
        /// value type changes the hash just as an edit does.
        /// </summary>
        internal string Hash()
        {
            using (var sha = System.Security.Cryptography.SHA1.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(Text)));
        }
    }
}

// Stand-in for the Actipro syntax editor's .NET/VB language add-on: the VB language: its services (a token tagger, parse errors) and projects; its parser reads the header's iLogic statements (AddReference, AddVbFile, AddVbRule followed by a quoted name) into the syntax tree, each as a node "iLogicAddReferenceStatement" with the statement's kind and its name.
namespace ActiproSoftware.Text.Languages.VB.Implementation
{
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using ActiproSoftware.Text.Implementation;
    using ActiproSoftware.Text.Languages.DotNet;
    using ActiproSoftware.Text.Languages.DotNet.Implementation;
    using ActiproSoftware.Text.Languages.DotNet.Reflection;
    using ActiproSoftware.Text.Lexing.Implementation;
    using ActiproSoftware.Text.Parsing;
    using ActiproSoftware.Text.Parsing.Implementation;
    using ActiproSoftware.Text.Tagging.Implementation;

    public class VBSyntaxLanguage : SyntaxLanguage, IParser
    {
        private static readonly Regex s_statement = new Regex("^\\s*(?<kind>AddReference|AddVbFile|AddVbRule)\\s+(?<name>\"[^\"]*\"?)", RegexOptions.IgnoreCase);

        public VBSyntaxLanguage()
            : base("VB")
        {
            RegisterService(new VBTokenTaggerProvider(new DotNetClassificationTypeProvider()));
            RegisterService(new CodeDocumentTaggerProvider<ParseErrorTagger>(() => new ParseErrorTagger()));
        }

        public List<IProjectAssembly> ProjectAssemblies { get; } = new List<IProjectAssembly>();

        public void RegisterProjectAssembly(IProjectAssembly projectAssembly) => ProjectAssemblies.Add(projectAssembly);

        /// <summary>
        /// In this stub, parsing reads only lines that begin with AddReference, AddVbFile or
        /// AddVbRule and a quoted name, and every other line gives no node and no error, unlike the
        /// add-on, whose parser reads the whole VB code.
        /// </summary>
        public IParseData Parse(ITextSnapshot snapshot)
        {
            var statements = new List<IAstNode>();
            var errors = new List<IParseError>();
            foreach (ITextSnapshotLine line in snapshot.Lines)
            {
                Match match = s_statement.Match(line.Text);
                if (!match.Success)
                {
                    continue;
                }
                string name = match.Groups["name"].Value;
                if (name.Length < 2 || !name.EndsWith("\""))
                {
                    errors.Add(new ParseError("String constant not closed.", line.TextRange));
                    continue;
                }
                statements.Add(new AstNode("iLogicAddReferenceStatement", new AstNode("Statement", new AstNode(match.Groups["kind"].Value)), new AstNode(name)));
            }
            return new DotNetParseData(new AstNode("CompilationUnit", statements.ToArray()), errors);
        }

        private class ParseError : IParseError
        {
            internal ParseError(string description, TextRange textRange)
            {
                Description = description;
                TextRange = textRange;
            }

            public string Description { get; }

            public TextRange TextRange { get; }
        }
    }
}

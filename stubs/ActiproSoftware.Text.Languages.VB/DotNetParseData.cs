// Stand-in for the Actipro syntax editor's .NET/VB language add-on: parse data of .NET code.
namespace ActiproSoftware.Text.Languages.DotNet
{
    using System.Collections.Generic;
    using ActiproSoftware.Text.Parsing;

    internal class DotNetParseData : IDotNetParseData
    {
        internal DotNetParseData(IAstNode ast, IEnumerable<IParseError> errors)
        {
            Ast = ast;
            Errors = errors;
        }

        public IAstNode Ast { get; }

        public IEnumerable<IParseError> Errors { get; }
    }
}

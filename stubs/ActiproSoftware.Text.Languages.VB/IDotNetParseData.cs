// Stand-in for the Actipro syntax editor's .NET/VB language add-on: what parsing .NET code gave: its errors and syntax tree.
namespace ActiproSoftware.Text.Languages.DotNet
{
    using ActiproSoftware.Text.Parsing;

    public interface IDotNetParseData : IErrorParseData
    {
        IAstNode Ast { get; }
    }
}

// Stand-in for the Actipro syntax editor's .NET/VB language add-on: the code that completion knows: source files and referenced assemblies.
namespace ActiproSoftware.Text.Languages.DotNet.Reflection
{
    public interface IProjectAssembly
    {
        string Name { get; }

        SourceFileCollection SourceFiles { get; }

        IProjectAssemblyReferenceCollection AssemblyReferences { get; }
    }
}

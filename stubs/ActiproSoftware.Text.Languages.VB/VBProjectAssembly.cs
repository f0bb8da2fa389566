// Stand-in for the Actipro syntax editor's .NET/VB language add-on: the project of VB code.
namespace ActiproSoftware.Text.Languages.VB.Reflection
{
    using ActiproSoftware.Text.Languages.DotNet.Reflection;
    using ActiproSoftware.Text.Languages.DotNet.Reflection.Implementation;

    public class VBProjectAssembly : IProjectAssembly
    {
        public VBProjectAssembly(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public SourceFileCollection SourceFiles { get; } = new SourceFileCollection();

        public IProjectAssemblyReferenceCollection AssemblyReferences { get; } = new ProjectAssemblyReferenceCollection();
    }
}

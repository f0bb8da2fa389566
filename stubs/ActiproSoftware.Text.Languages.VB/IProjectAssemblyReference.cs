// Stand-in for the Actipro syntax editor's .NET/VB language add-on: an assembly that a project references.
namespace ActiproSoftware.Text.Languages.DotNet.Reflection
{
    using System.Reflection;

    public interface IProjectAssemblyReference
    {
        Assembly Assembly { get; }
    }
}

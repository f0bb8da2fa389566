// Stand-in for the Actipro syntax editor's .NET/VB language add-on: a project's assembly references.
namespace ActiproSoftware.Text.Languages.DotNet.Reflection
{
    using System.Collections.Generic;
    using System.Reflection;

    public interface IProjectAssemblyReferenceCollection : IEnumerable<IProjectAssemblyReference>
    {
        IProjectAssemblyReference Add(Assembly assembly);

        IProjectAssemblyReference Add(string assemblyName);

        IProjectAssemblyReference AddMsCorLib();

        bool Remove(IProjectAssemblyReference reference);
    }
}

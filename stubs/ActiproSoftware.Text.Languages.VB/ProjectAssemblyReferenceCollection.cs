// Stand-in for the Actipro syntax editor's .NET/VB language add-on: assembly references, loaded by name when given a name; one per assembly.
namespace ActiproSoftware.Text.Languages.DotNet.Reflection.Implementation
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    internal class ProjectAssemblyReferenceCollection : IProjectAssemblyReferenceCollection
    {
        private readonly List<IProjectAssemblyReference> m_references = new List<IProjectAssemblyReference>();

        public IProjectAssemblyReference Add(Assembly assembly)
        {
            lock (m_references)
            {
                IProjectAssemblyReference reference = m_references.FirstOrDefault(r => r.Assembly == assembly);
                if (reference == null)
                {
                    reference = new ProjectAssemblyReference(assembly);
                    m_references.Add(reference);
                }
                return reference;
            }
        }

        public IProjectAssemblyReference Add(string assemblyName) => Add(Assembly.Load(assemblyName));

        public IProjectAssemblyReference AddMsCorLib() => Add(typeof(object).Assembly);

        public bool Remove(IProjectAssemblyReference reference)
        {
            lock (m_references)
            {
                return m_references.Remove(reference);
            }
        }

        public IEnumerator<IProjectAssemblyReference> GetEnumerator()
        {
            lock (m_references)
            {
                return m_references.ToList().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private class ProjectAssemblyReference : IProjectAssemblyReference
        {
            internal ProjectAssemblyReference(Assembly assembly)
            {
                Assembly = assembly;
            }

            public Assembly Assembly { get; }
        }
    }
}
